/*
 * Drives the Dropbox output plug-in's client code from the command line. It sets the API base URL,
 * keeps preferences in a temp folder named after the token, stores the token there and builds the
 * client through OAuthHelper, then initializes the folder manager with that client. The account
 * command reads account and space data through RequestManager, folders prints the drive tree after
 * background loads settle, and upload sends a file through Uploader. Exit code 0 means success, 1
 * failure and 2 bad usage.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Dropbox;
using Dropbox.Api;
using Dropbox.Api.Users;
using FileSystemUI.ViewModels;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace Examples
{
	/// <summary>
	/// The parts of the Dropbox output plug-in that run without WPF, signed in with a stored token against the
	/// stand-in server: <c>dropbox &lt;serverUrl&gt; &lt;accessToken&gt; account | folders | upload &lt;file&gt; [name]</c>.
	/// </summary>
	public static class DropboxExample
	{
		private sealed class Listener : IOutputListener
		{
			public void ReportOutputProgress(int progress, int fileIndex) => Console.WriteLine($"progress {progress}%");
		}

		public static int Run(string[] args)
		{
			if (args.Length < 3 || !new[] { "account", "folders", "upload" }.Contains(args[2]) || args[2] == "upload" && args.Length < 4)
			{
				Console.WriteLine("usage: dropbox <serverUrl> <accessToken> account | folders | upload <file> [name]");
				return 2;
			}
			DropboxApiSettings.BaseUrl = args[0];
			PreferencesManager.Initialize(Path.Combine(Path.GetTempPath(), "DropboxExample", args[1]));
			PreferencesManager.Preferences.AccessToken2 = args[1];
			var auth = new OAuthHelper();
			var client = auth.Client;
			Dispatcher.CurrentDispatcher.VerifyAccess();
			DropboxFolderManager.Instance.Initialize(client);
			switch (args[2])
			{
				case "account":
					FullAccount account = null;
					SpaceUsage usage = null;
					// A false result breaks out of the switch to the shared failure line, which
					// prints RequestManager.LastError.
					if (!RequestManager.DoRequest(() => (account, usage) = (client.Users.GetCurrentAccountAsync().Result, client.Users.GetSpaceUsageAsync().Result)))
					{
						break;
					}
					Console.WriteLine($"signed in: {auth.IsAuthenticated}, {account.Email}, {usage.Used} of {usage.Allocation.AsIndividual?.Value.Allocated} bytes used");
					return 0;
				case "folders":
					var root = DropboxFolderManager.Instance.GetFullDriveHierarchy().Single();
					// The children load in the background and arrive through this thread's dispatcher.
					for (int wait = 0; wait < 200 && root.Items.Any(folder => folder.Items.Any(item => item.IsLoadingPlaceholder)); wait++)
					{
						// Each round pushes a nested frame that runs queued dispatcher work until
						// the Background-priority callback clears Continue. The 200 rounds, with
						// 50 ms sleeps, cap the wait near ten seconds, and it stops early once no
						// first-level folder still holds a loading placeholder.
						var frame = new DispatcherFrame();
						Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
						Dispatcher.PushFrame(frame);
						Thread.Sleep(50);
					}
					Print(root, "");
					return 0;
				case "upload":
					// Without a saved upload folder, one is created and selected, and the choice
					// is written to preferences.
					if (string.IsNullOrEmpty(PreferencesManager.Preferences.UploadFolderPath))
					{
						DropboxFolderManager.Instance.CreateAndSelectObsaDexFolder();
						PreferencesManager.Write();
					}
					// For upload C:\docs\report.pdf with no fifth argument, the name is report.
					var name = args.Length > 4 ? args[4] : Path.GetFileNameWithoutExtension(args[3]);
					var info = new Uploader(client, new Listener()).Upload(args[3], name, CancellationToken.None, out var filenameExists);
					Console.WriteLine(filenameExists ? $"the name {name} already exists in {PreferencesManager.Preferences.UploadFolderPath}"
						: $"{info.Result} {info.Message} {info.OutputLocation}".TrimEnd());
					return info.Result == OutputResult.Succeeded ? 0 : 1;
			}
			Console.WriteLine("failed: " + RequestManager.LastError?.Message);
			return 1;
		}

		private static void Print(FileSystemFolderViewModel folder, string indent)
		{
			Console.WriteLine($"{indent}{folder.Name} ({folder.Id})");
			foreach (var child in folder.Items)
			{
				Print(child, indent + "  ");
			}
		}
	}
}
