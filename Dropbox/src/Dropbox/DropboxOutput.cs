/*
 * Implements the host's output plug-in that uploads one finished file to the user's Dropbox
 * account. Output runs its checks in order: file path, size limit, connection with a retry prompt,
 * sign-in, the optional settings dialog and free space. It then hands the file to Uploader and
 * returns to the settings dialog whenever the chosen name already exists. Every dialog runs
 * synchronously on the WPF dispatcher captured in OnInitialized, so OnInitialized must run before
 * any menu action or upload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using Dropbox.Api;
using Dropbox.Api.Users;
using ObsaDex.ExtensibilityFramework.Outputs;
using ObsaDex.WPF;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;
using OutputResult = ObsaDex.ExtensibilityFramework.Outputs.OutputResult;
using Dropbox.Properties;

namespace Dropbox
{
	[OutputMetadata("{F7CA46A9-ACA5-45A6-967E-03FF5A282D01}", "4.6")]
	public class DropboxOutput : ObsaDexOutput
	{
		static public Dispatcher UIThreadDispatcher = null;
		public override string Name { get { return Resources.OutputName; } }

		public override string Description { get { return Resources.OutputDescription; } }
		public override bool CanCancel { get { return true; } }
		public override bool CanReportProgress { get { return true; } }
		public override bool CanShowOptions { get { return true; } }
		public override bool CanOutputMultiple { get { return false; } }
		public override bool HasMenu { get { return true; } }
		public override OutputThreadingMode ThreadingMode { get { return OutputThreadingMode.Synchronous; } }

		public override IEnumerable<FileFormat> SupportedFileFormats
		{ 
			get
			{
				return new List<FileFormat>() { FileFormat.All, FileFormat.AnyVideo, FileFormat.CAMV, FileFormat.Video, FileFormat.Audio, FileFormat.Recorded, 
					FileFormat.M4V, FileFormat.Markers, FileFormat.MP3, FileFormat.MP4Mobile, FileFormat.MP4Web, FileFormat.MP4Youtube, FileFormat.Recording, FileFormat.Snagit,
					FileFormat.SVG, FileFormat.TSCC, FileFormat.WAVAudio, FileFormat.WebM, FileFormat.WMV, FileFormat.Zip };
			}
		}

		[DllImport("wininet.dll")]
		private static extern bool InternetGetConnectedState(out int flags, int reserved);

		protected override void OnInitialized()
		{
			UIThreadDispatcher = System.Windows.Application.Current.Dispatcher;
			AsyncHelper.SetThreadCultureInfo();
			// Preferences must be initialized here, before any sign-in or upload reads them.
			PreferencesManager.Initialize(Context.GetPreferencesDirectory(Id));
		}

		public override List<IOutputMenuItem> GetMenu()
		{
			return new List<IOutputMenuItem>
			{
				new ButtonOutputMenuItem(Resources.UploadingWindowTitle, null, MenuItemOutputTiming.Now),
				new SeparatorOutputMenuItem(),
				new ButtonOutputMenuItem(Resources.MenuItemAccount, ShowAccountForm, MenuItemOutputTiming.Immediately),
				new ButtonOutputMenuItem(Resources.MenuItemOptions, ShowOptions, MenuItemOutputTiming.Immediately)
			};
		}

		public override void ShowOptions()
		{
			DropboxClient client;
			if (AuthenticateIfNecessary(out client))
			{
				ShowUploadSettingsDialog(false, client);
			}
		}

		protected override IEnumerable<OutputResultInfo> Output(IEnumerable<FileMetadata> files, IOutputListener listener, CancellationToken cancelToken)
		{
			DropboxClient client = null;
			// CanOutputMultiple is false, so only the first file is uploaded. A null or empty
			// sequence fails the path check below.
			FileMetadata file = files?.FirstOrDefault();

			if (string.IsNullOrEmpty(file?.FilePath))
			{
				return FailedResult(Resources.ErrorNoFilePath);
			}
			// The limit is 10 × 1024³ = 10,737,418,240 bytes. The long suffixes keep the product
			// from overflowing int.
			if (file.FileSize > (1024L * 1024L * 1024L * 10L)) // 10Gigabytes
			{
				return FailedResult(Resources.ErrorFileTooLarge);
			}
			// Retry checks the connection again, so the loop ends only when the machine reports a
			// connection or the user picks anything other than Retry.
			while (!IsConnectedToInternet())
			{
				if (MessageBox.Show(Resources.ErrorCommunicatingNoInternet,
					Resources.ErrorDropboxCommunicatingHeader,
					MessageBoxButtons.RetryCancel,
					MessageBoxIcon.Warning) != DialogResult.Retry)
				{
					return CancelledResult;
				}
			}
			if (!AuthenticateIfNecessary(out client))
			{
				return CancelledResult;
			}

			string uploadName = GetUploadFileName(file.FilePath);

			var preferences = PreferencesManager.Preferences;
			if (preferences.PromptForSettings)
			{
				if (!ShowUploadSettingsDialog(true, client, uploadName))
				{
					return CancelledResult;
				}
				// The dialog reports the chosen name through preferences.FileName. A cleared name
				// falls back to a resource default.
				uploadName = preferences.FileName == "" ? Resources.DefaultEmptyFileName : preferences.FileName;
			}

			SpaceUsage spaceUsage = null;
			bool success = RequestManager.DoRequest(() => spaceUsage = client.Users.GetSpaceUsageAsync().Result);
			if (!success)
			{
				return FailedResult(Resources.ErrorDropboxCommunicatingBody);
			}
			// The allocation is either individual or team, and the limit is read from whichever
			// case applies. The upload is refused only when used space has reached that limit, so
			// any remaining space lets it proceed.
			var quota = spaceUsage.Allocation.IsIndividual ? spaceUsage.Allocation.AsIndividual.Value.Allocated : spaceUsage.Allocation.AsTeam.Value.Allocated;
			if (spaceUsage.Used >= quota)
			{
				return FailedResult(Resources.ErrorDropboxNoSpace);
			}

			var uploader = new Uploader(client, listener);
			bool filenameExists;
			OutputResultInfo info;
			// Each name clash reopens the settings dialog with the current name. The loop ends
			// when an upload reports no clash or the user cancels.
			while(true)
			{
				info = uploader.Upload(file.FilePath, uploadName, cancelToken, out filenameExists);
				if (!filenameExists)
				{ 
					break;
				}
				if (!ShowUploadSettingsDialog(true, client, uploadName))
				{
					return CancelledResult;
				}
				uploadName = preferences.FileName == "" ? Resources.DefaultEmptyFileName : preferences.FileName;
			}

			return new List<OutputResultInfo> { info };
		}

		public bool AuthenticateIfNecessary(out DropboxClient client)
		{
			var auth = new OAuthHelper();
			// A stored token counts as signed in without contacting the server. The browser
			// sign-in runs only when no token is stored.
			if (!auth.IsAuthenticated && !auth.Login(Context.GetParentWindowHwnd()))
			{
				client = null;
				return false;
			}
			client = auth.Client;
			// The folder manager singleton receives the same client, so the folder picker browses
			// this account.
			DropboxFolderManager.Instance.Initialize(client);
			return auth.IsAuthenticated;
		}

		public static UploadSettingsDialog UploadSettingsWindow { get; private set; }

		private static bool ShowUploadSettingsDialog(bool promptForFileName, DropboxClient client, string fileName = "")
		{
			bool result = false;
			// Invoke blocks until the modal dialog closes, and the Closed handler sets result
			// before that. The returned value therefore holds the user's choice even when the
			// caller is a worker thread.
			UIThreadDispatcher.Invoke(new Action(() =>
			{
				RequestManager.Reset();
				UploadSettingsWindow = new UploadSettingsDialog(new DropboxUploadSettingsVm(promptForFileName, client, fileName));
				UploadSettingsWindow.Closed += (s, a) => 
				{ 
					result = UploadSettingsWindow.DialogResult == true;
					UploadSettingsWindow = null;	
				};
				UploadSettingsWindow.ShowDialog();
			}));
			return result;
		}

		private void ShowAccountForm()
		{
			UIThreadDispatcher.Invoke(new Action(() =>
			{
				// Starting at Retry forces one pass. AccountForm returns Retry after sign-out,
				// which runs authentication again (showing the sign-in browser) and reopens the
				// form for the new account.
				DialogResult dRes = DialogResult.Retry;
				while (dRes != DialogResult.Cancel)
				{
					DropboxClient client;
					if (!AuthenticateIfNecessary(out client))
					{
						return;
					}
					var window = new AccountForm();
					var wrapper = new NativeWindow();
					wrapper.AssignHandle(Context.GetParentWindowHwnd());
					dRes = window.ShowDialog(wrapper);
					wrapper.ReleaseHandle();
					window.Dispose();
				}
			}));
		}

		private static string GetUploadFileName(string filePath)
		{
			Guid temp;
			var uploadName = Path.GetFileNameWithoutExtension(filePath);
			// A name that is a bare GUID, or a file sitting directly in the temp folder, is
			// replaced by the file's creation time as year-month-day_hour-minute-second.
			// GetTempPath ends in a backslash and GetDirectoryName doesn't, so a separator is
			// appended before comparing.
			if (Guid.TryParse(uploadName, out temp) || (Path.GetDirectoryName(filePath) + "\\" == Path.GetTempPath()))
			{
				var fileInfo = new FileInfo(filePath);
				uploadName = fileInfo.CreationTime.ToString("yyyy'-'MM'-'dd'_'HH'-'mm'-'ss");
			}
			return uploadName;
		}

		public static bool HasOpenWindow()
		{
			return UploadSettingsWindow != null;
		}

		public static void CloseAllWindows()
		{
			if (UploadSettingsWindow != null)
			{
				// Close is marshalled to the window's own dispatcher because callers may be on
				// another thread.
				UploadSettingsWindow.Dispatcher.Invoke(new Action(() => UploadSettingsWindow.Close()));
			}
		}

		#region Helper Methods
		private static bool IsConnectedToInternet()
		{
			int flags;
			return InternetGetConnectedState(out flags, 0);
		}

		public static List<OutputResultInfo> CancelledResult { get { return new List<OutputResultInfo> { new OutputResultInfo { Result = OutputResult.Cancelled } }; } }
		#endregion
	}
}
