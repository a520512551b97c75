/*
 * The view model of the upload settings dialog: the file name (asked for only when uploading), the upload
 * folder, and whether to ask again before each upload. Without a chosen folder it starts in the default
 * ObsaDex folder; Save puts the choices into the preferences.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Dropbox.Api;
using FileSystemUI;

namespace Dropbox
{
	public class DropboxUploadSettingsVm : INotifyPropertyChanged
	{
		private string _uploadFolderName;

		public DropboxUploadSettingsVm(bool promptForFileName, DropboxClient client, string fileName)
		{
			PromptForFileName = promptForFileName;
			FileName = fileName;
			DropboxFolderManager.Instance.Initialize(client);
			var preferences = PreferencesManager.Preferences;
			if (string.IsNullOrEmpty(preferences.UploadFolderPath))
			{
				DropboxFolderManager.Instance.CreateAndSelectObsaDexFolder();
			}
			UploadFolderPath = preferences.UploadFolderPath;
			UploadFolderName = preferences.UploadFolderName;
			PromptForSettings = preferences.PromptForSettings;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public bool PromptForFileName { get; }
		public string FileName { get; set; }
		public string UploadFolderPath { get; private set; }
		public bool PromptForSettings { get; set; }

		public string UploadFolderName
		{
			get { return _uploadFolderName; }
			private set
			{
				_uploadFolderName = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(UploadFolderName)));
			}
		}

		/// <summary>Opens the folder dialog over the account's folders; false when the user signed out there.</summary>
		public bool ChooseFolder(Window owner)
		{
			var dialog = new FileSystemFileDialog(DropboxFolderManager.Instance, PreferencesManager.Preferences.UserEmail, UploadFolderPath, FileSystemFileDialog.FileSystemApi.Dropbox)
			{
				Owner = owner,
				FileDialogMode = FileSystemFileDialog.DialogMode.Export
			};
			dialog.ShowDialog();
			if (dialog.Result == FileSystemFileDialog.FileDialogResult.Logout)
			{
				PreferencesManager.ClearPreferences();
				return false;
			}
			var folder = dialog.SelectedItems.FirstOrDefault();
			if (dialog.Result == FileSystemFileDialog.FileDialogResult.Select && folder != null)
			{
				UploadFolderPath = folder.Id;
				UploadFolderName = folder.Name;
			}
			return true;
		}

		public void Save()
		{
			var preferences = PreferencesManager.Preferences;
			if (PromptForFileName)
			{
				preferences.FileName = FileName ?? "";
			}
			preferences.UploadFolderPath = UploadFolderPath;
			preferences.UploadFolderName = UploadFolderName;
			preferences.PromptForSettings = PromptForSettings;
			preferences.CurrentUserHasLoggedInBefore = true;
			PreferencesManager.Write();
		}
	}
}
