/*
 * Builds the remote folder tree for the upload folder picker and picks a default upload folder.
 * The tree loads one level ahead of the user. Each node gets a placeholder child and a background
 * metadata request, and its real children are listed and attached on the manager's dispatcher
 * thread. Selecting or expanding a node then starts loading its children's children. Initialize
 * must supply a signed-in client before any listing, and the singleton shares that client across
 * all calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Dropbox.Api;
using Dropbox.Api.Files;
using Dropbox.Api.Users;
using FileSystemUI.Interfaces;
using FileSystemUI.ViewModels;
using FileType = FileSystemUI.ViewModels.FileSystemFolderViewModel.FileType;
using Dropbox;
using Dropbox.Properties;

namespace Dropbox
{
	internal class DropboxFolder : FileSystemFolderViewModel
	{
		public DropboxFolder(Metadata metaData)
			: base(metaData.Name, metaData.PathDisplay)
		{
		}

		public DropboxFolder(string name, string path) 
			: base(name, path)
		{ }

		public string FolderPath { get { return Id; } }

		/// <summary>
		/// Stays true from LoadChildItems until the dispatcher has replaced the placeholder with
		/// real children. Selection handlers check it so they can defer their work.
		/// </summary>
		public bool IsLoadingChildren { get; set; }
		public event EventHandler ChildrenLoaded;

		public void OnChildrenLoaded()
		{
			if (ChildrenLoaded != null)
			{
				ChildrenLoaded(this, new EventArgs());
			}
		}
	}

	internal class DropboxFolderManager : DispatcherObject, IImportManager
	{
		private static DropboxFolderManager _instance;
		public const string ObsaDexFolderName = "ObsaDex";

		private DropboxClient _client;
		
		public static DropboxFolderManager Instance
		{
			get { return _instance ?? (_instance = new DropboxFolderManager()); }
		}

		private DropboxFolderManager() { }

		public void Initialize(DropboxClient client)
		{
			_client = client;
		}

		private DropboxFolder GetFolderHierarchy()
		{
			var rootFolder = new DropboxFolder(Resources.RootFolderName, "/");
			foreach (Metadata folder in GetChildFolders(""))
			{
				var childFolder = new DropboxFolder(folder) { Parent = rootFolder };
				childFolder.FolderSelected += OnFolderSelectedOrExpanded;
				childFolder.FolderExpanded += OnFolderSelectedOrExpanded;
				// Each top-level folder starts loading its own children at once, so the first
				// level can be expanded without waiting.
				LoadChildItems(childFolder);
				rootFolder.Items.Add(childFolder);
			}
			return rootFolder;
		}

		private List<Metadata> GetChildFolders(string folderPath)
		{
			var folders = new List<Metadata>();
			ListFolderResult childList = null;
			bool success = RequestManager.DoRequest(() =>
			{
				var arg = new ListFolderArg(folderPath);
				childList = _client.Files.ListFolderAsync(arg).Result;
			});

			// Results arrive in pages. The loop follows HasMore with the cursor, and a failed
			// continuation stops paging and returns what was gathered so far.
			if (success)
			{
				folders.AddRange(childList.Entries.Where(DropboxItemIsValidFolder));
				while (childList.HasMore)
				{
					bool continueSuccess = RequestManager.DoRequest(() => 
					{ 
						childList = _client.Files.ListFolderContinueAsync(childList.Cursor).Result; 
					});
					if (!continueSuccess)
					{
						break;
					}
					folders.AddRange(childList.Entries.Where(DropboxItemIsValidFolder));
				}
			}

			return folders;
		}

		private void LoadChildItems(DropboxFolder folder)
		{
			folder.IsLoadingChildren = true;
			// The placeholder gives an unloaded node something to show, so the tree offers an
			// expand arrow. AddChildrenToFolder clears it.
			folder.Items.Add(new DropboxFolder(Resources.LoadingFoldersTempString, "") { IsLoadingPlaceholder = true, Type = FileType.Normal });
			AsyncHelper.Invoke(() =>
			{
				Metadata metaData = null;
				bool success = RequestManager.DoRequest(() => metaData = _client.Files.GetMetadataAsync(folder.FolderPath).Result);
				if (success)
				{
					// Tree items change only on the dispatcher thread. The flag and ChildrenLoaded
					// are set after the children are attached, so deferred handlers see the real
					// list.
					Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
					{
						AddChildrenToFolder(folder, metaData);
						folder.IsLoadingChildren = false;
						folder.OnChildrenLoaded();
					}));
				}
			});
		}

		private void AddChildrenToFolder(DropboxFolder parent, Metadata metadata)
		{
			// Remove "loading" string child.
			parent.Items.Clear();

			var childFolders = GetChildFolders(metadata.PathLower);
		
			foreach (Metadata folder in childFolders)
			{
				var childFolder = new DropboxFolder(folder) { Parent = parent };	
				childFolder.FolderSelected += OnFolderSelectedOrExpanded;
				childFolder.FolderExpanded += OnFolderSelectedOrExpanded;
				parent.Items.Add(childFolder);
			}
		}

		private void OnFolderSelectedOrExpanded(object sender, EventArgs args)
		{
			var folder = sender as DropboxFolder;
			if (folder == null)
			{
				return;
			}

			// Unsubscribing makes the first select or expand the only trigger, so a node's
			// grandchildren load once.
			folder.FolderSelected -= OnFolderSelectedOrExpanded;
			folder.FolderExpanded -= OnFolderSelectedOrExpanded;
			
			if (folder.IsLoadingChildren)
			{
				// We need to wait until our parent folder loads before we load our own subfolders, see DE8698
				folder.ChildrenLoaded += (o, a) => HandleFolderSelection(folder);
				return;
			}

			HandleFolderSelection(folder);
		}

		private void HandleFolderSelection(DropboxFolder folder)
		{
			// ToList takes a snapshot of the children. Each child then gets its own placeholder
			// and background load, which keeps the tree one level ahead.
			folder.Items.ToList().ForEach(item => LoadChildItems(item as DropboxFolder));	
		}

		public bool CreateAndSelectObsaDexFolder()
		{
			var prefs = PreferencesManager.Preferences;
			try
			{
				Metadata obsaDexFolder = null;
				// A live folder already at the fixed top-level path is used as is. The folder is
				// created only for a user who has never signed in before. If the lookup fails or
				// throws, the same first-sign-in rule decides.
				bool success = RequestManager.DoRequest(() => obsaDexFolder = _client.Files.GetMetadataAsync("/ObsaDex").Result);

				if (success && obsaDexFolder != null && obsaDexFolder.IsFolder && !obsaDexFolder.IsDeleted)
				{
					prefs.UploadFolderPath = obsaDexFolder.PathLower;
				}
				else if (!prefs.CurrentUserHasLoggedInBefore)
				{
					RequestManager.DoRequest(() => prefs.UploadFolderPath = _client.Files.CreateFolderAsync("/ObsaDex").Result.PathLower);
				}
				else
				{
					// HOW DID WE GET HERE?
					return false;
				}
			}
			catch (Exception)
			{
				if (!prefs.CurrentUserHasLoggedInBefore)
				{
					RequestManager.DoRequest(() => prefs.UploadFolderPath = _client.Files.CreateFolderAsync("/ObsaDex").Result.PathLower);
				}
				else
				{
					// HOW DID WE GET HERE?
					return false;
				}
			}

			// The display name comes from the constant, while the path comes from the server's
			// lower-case form.
			prefs.UploadFolderName = ObsaDexFolderName;
			return true;
		}

		private static bool DropboxItemIsValidFolder(Metadata item)
		{
			return !item.IsDeleted && item.IsFolder;
		}

		#region IImportManager implementation
		public List<FileSystemFolderViewModel> GetFullDriveHierarchy()
		{
			return new List<FileSystemFolderViewModel>
			{
				GetFolderHierarchy()
			};
		}
		#endregion
	}
}
