/*
 * Runs the Dropbox-facing code (uploader, sign-in, account form, folder manager, preferences and
 * request wrapper) against a local test server over real HTTP. Each test builds a fresh server, a
 * private preferences folder and a client holding a random token, and Dispose removes them
 * afterwards. DropboxApiSettings, PreferencesManager, RequestManager and the folder-manager
 * singleton are static state shared across tests. The assembly-wide DisableTestParallelization
 * keeps tests from overwriting that state while another test is using it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using Dropbox.Api;
using ObsaDex.ExtensibilityFramework.Outputs;
using StandInServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dropbox.Tests
{
	/// <summary>Each test gets a stand-in server, a preferences folder, and a client signed in with a fresh token.</summary>
	public abstract class DropboxTestBase : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor, so the server is already listening when
		/// the constructor copies its address.
		/// </summary>
		protected readonly Server Server = Server.Start();
		/// <summary>
		/// A Guid in the folder name keeps each test's preferences file apart from the files of
		/// earlier tests.
		/// </summary>
		protected readonly string PreferencesDirectory = Path.Combine(Path.GetTempPath(), "dropbox-tests-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The server keys stored files by token, so later FileBytes(Token, ...) calls read only
		/// what this test's client uploaded.
		/// </summary>
		protected readonly string Token = Guid.NewGuid().ToString("N");
		protected readonly DropboxClient Client;

		protected DropboxTestBase()
		{
			// This setting is static, so every test must point it at its own server before
			// building a client.
			DropboxApiSettings.BaseUrl = Server.BaseUrl;
			PreferencesManager.Initialize(PreferencesDirectory);
			Client = new DropboxClient(Token);
			// RequestManager keeps its LastError across instances, so an error left by an earlier
			// test would otherwise still show here.
			RequestManager.Reset();
		}

		protected DropboxService Dropbox => Server.Service<DropboxService>();

		public void Dispose()
		{
			Server.Dispose();
			// Tests that never write anything leave no folder, which is why existence is checked
			// before deleting.
			if (Directory.Exists(PreferencesDirectory)) Directory.Delete(PreferencesDirectory, true);
		}
	}

	public class UploaderTests : DropboxTestBase
	{
		/// <summary>
		/// Records every progress value, and OnProgress lets a test act in the middle of an upload,
		/// for example by cancelling it.
		/// </summary>
		private sealed class Listener : IOutputListener
		{
			public readonly List<int> Progress = new List<int>();
			public Action OnProgress;
			public void ReportOutputProgress(int progress, int fileIndex)
			{
				Progress.Add(progress);
				OnProgress?.Invoke();
			}
		}

		/// <summary>
		/// Random(1) is seeded, so every run writes the same bytes. The file sits in the
		/// preferences folder, so Dispose deletes it.
		/// </summary>
		private string WriteFile(int length)
		{
			var path = Path.Combine(PreferencesDirectory, "capture.mp4");
			Directory.CreateDirectory(PreferencesDirectory);
			var bytes = new byte[length];
			new Random(1).NextBytes(bytes);
			File.WriteAllBytes(path, bytes);
			return path;
		}

		[Fact]
		public void FileLargerThanOneChunkArrivesWholeInTheChosenFolderWithProgress()
		{
			// One byte count of 1000 past ChunkSize forces a second chunk, so the upload must use
			// the multi-chunk path.
			var path = WriteFile(Uploader.ChunkSize + 1000);
			Client.Files.CreateFolderAsync("/Shared/Clips").Wait();
			// The folder is stored here in lower case. The expected OutputLocation keeps the
			// casing used when the folder was created, so paths are matched without regard to
			// case.
			PreferencesManager.Preferences.UploadFolderPath = "/shared/clips";
			var listener = new Listener();

			var info = new Uploader(Client, listener).Upload(path, "My Clip", CancellationToken.None, out var filenameExists);

			Assert.False(filenameExists);
			Assert.Equal(OutputResult.Succeeded, info.Result);
			Assert.Equal("/Shared/Clips/My Clip.mp4", info.OutputLocation);
			Assert.Equal(File.ReadAllBytes(path), Dropbox.FileBytes(Token, "/shared/clips/my clip.mp4"));
			// Exactly two reports arrive, one per chunk, and the last one is 100.
			Assert.Equal(new[] { 99, 100 }, listener.Progress);
		}

		[Fact]
		public void ExistingNameSetsFilenameExistsAndSendsNothing()
		{
			var path = WriteFile(10);
			PreferencesManager.Preferences.UploadFolderPath = "/";
			Assert.Equal(OutputResult.Succeeded, new Uploader(Client, null).Upload(path, "clip", CancellationToken.None, out var first).Result);
			// The local file now has 20 bytes. The check below finds 10 bytes on the server, which
			// proves the second upload sent nothing.
			File.WriteAllBytes(path, new byte[20]);

			// "CLIP" differs from "clip" only in case, and the test expects the uploader to treat
			// it as the same existing name.
			new Uploader(Client, null).Upload(path, "CLIP", CancellationToken.None, out var second);

			Assert.False(first);
			Assert.True(second);
			Assert.Equal(10, Dropbox.FileBytes(Token, "/clip.mp4").Length);
		}

		[Fact]
		public void CancellingStopsTheUploadBeforeTheFileIsCommitted()
		{
			var path = WriteFile(Uploader.ChunkSize * 2);
			var cancel = new CancellationTokenSource();
			// Cancelling on the first progress report stops the upload after one chunk. That is
			// why a single progress value is expected and no file is committed.
			var listener = new Listener { OnProgress = cancel.Cancel };

			var info = new Uploader(Client, listener).Upload(path, "clip", cancel.Token, out _);

			Assert.Equal(OutputResult.Cancelled, info.Result);
			Assert.Single(listener.Progress);
			Assert.Null(Dropbox.FileBytes(Token, "/clip.mp4"));
		}

		[Fact]
		public void UnreachableServerFailsWithTheCommunicationError()
		{
			var path = WriteFile(10);
			// Stopping the server before the upload makes the connection fail. The failure must be
			// reported as the Failed result with the communication-error text.
			Server.Dispose();

			var info = new Uploader(Client, null).Upload(path, "clip", CancellationToken.None, out var filenameExists);

			Assert.False(filenameExists);
			Assert.Equal(OutputResult.Failed, info.Result);
			Assert.Equal(Properties.Resources.ErrorDropboxCommunicatingBody, info.Message);
		}
	}

	public class SignInAndAccountTests : DropboxTestBase
	{
		[Fact]
		public void StoredTokenCountsAsSignedInToThatAccount()
		{
			// With no stored token yet, a new helper does not count as signed in.
			Assert.False(new OAuthHelper().IsAuthenticated);
			PreferencesManager.Preferences.AccessToken2 = Token;

			var auth = new OAuthHelper();

			Assert.True(auth.IsAuthenticated);
			// Both clients report the same account email, which shows the helper built its client
			// from the stored token.
			Assert.Equal(Client.Users.GetCurrentAccountAsync().Result.Email, auth.Client.Users.GetCurrentAccountAsync().Result.Email);
		}

		[Fact]
		public void AccountFormShowsTheEmailAndSignOutClearsThePreferences()
		{
			var preferences = PreferencesManager.Preferences;
			preferences.AccessToken2 = Token;
			preferences.UserEmail = "someone@example.com";
			// Saving before the form opens matters: after sign-out, the re-read below can only
			// show nulls if sign-out rewrote this saved file.
			PreferencesManager.Write();

			using (var form = new AccountForm())
			{
				form.Show();
				var controls = form.Controls.Cast<Control>().ToList();
				// The email label is nested one level inside a top-level container, so the search
				// looks through each top-level control's children.
				Assert.Contains(controls.SelectMany(c => c.Controls.Cast<Control>()), c => c.Text == "someone@example.com");
				controls.OfType<Button>().Single(b => b.Name == "SignOutButton").PerformClick();
				Assert.Equal(DialogResult.Retry, form.DialogResult);
			}

			PreferencesManager.Initialize(PreferencesDirectory);
			Assert.Null(PreferencesManager.Preferences.AccessToken2);
			Assert.Null(PreferencesManager.Preferences.UserEmail);
		}
	}

	public class FolderManagerTests : DropboxTestBase
	{
		// The manager's dispatcher: a thread that made the singleton and runs its queue, as the host's UI thread does.
		private static readonly Dispatcher ManagerDispatcher = StartManagerDispatcher();

		/// <summary>
		/// Creates the singleton on a dedicated thread so that its Dispatcher belongs to that
		/// thread, then runs Dispatcher.Run to process the queue. The ready event makes the static
		/// initializer wait until the dispatcher has been captured.
		/// </summary>
		private static Dispatcher StartManagerDispatcher()
		{
			Dispatcher dispatcher = null;
			var ready = new ManualResetEventSlim();
			new Thread(() =>
			{
				Dispatcher.CurrentDispatcher.VerifyAccess();
				dispatcher = DropboxFolderManager.Instance.Dispatcher;
				ready.Set();
				Dispatcher.Run();
			}) { IsBackground = true }.Start();
			ready.Wait();
			return dispatcher;
		}

		public FolderManagerTests()
		{
			Assert.NotNull(ManagerDispatcher);
			// Every test has a new client, so the long-lived singleton is pointed at it again.
			DropboxFolderManager.Instance.Initialize(Client);
		}

		private static void WaitUntilLoaded(IEnumerable<DropboxFolder> folders)
		{
			// Waits up to 10 seconds. On timeout the failure message shows RequestManager's last
			// error, which explains why loading stopped.
			Assert.True(SpinWait.SpinUntil(() => folders.All(f => !f.IsLoadingChildren), 10000), "" + RequestManager.LastError);
		}

		[Fact]
		public void HierarchyListsEveryPageOfFoldersAndLoadsOneLevelAhead()
		{
			foreach (var path in new[] { "/A/A1/A11", "/B", "/C/C1" }) Client.Files.CreateFolderAsync(path).Wait();
			// This test assembly is uploaded as a file named "notes" in the root, so the listing
			// below must skip files and keep only folders.
			new Uploader(Client, null).Upload(typeof(FolderManagerTests).Assembly.Location, "notes", CancellationToken.None, out _);
			// With PageSize 2, the root's four entries (three folders and one file) come back in
			// two pages, so the code must follow the continuation.
			Dropbox.PageSize = 2;

			var root = (DropboxFolder)DropboxFolderManager.Instance.GetFullDriveHierarchy().Single();
			var top = root.Items.Cast<DropboxFolder>().ToList();
			WaitUntilLoaded(top);

			Assert.Equal("/", root.FolderPath);
			Assert.Equal(new[] { "/A", "/B", "/C" }, top.Select(f => f.FolderPath));
			Assert.Equal("A1", top[0].Items.Single().Name);
			// B has no subfolders, so its list stays empty once loading ends.
			Assert.Empty(top[1].Items);
			var a1 = (DropboxFolder)top[0].Items.Single();
			// Only one level below each listed folder is loaded ahead, so A1's children are not
			// there yet.
			Assert.Empty(a1.Items);

			// Selecting A triggers loading one level below its children, which fills in A1.
			top[0].OnFolderSelected();
			WaitUntilLoaded(new[] { a1 });
			Assert.Equal("/A/A1/A11", ((DropboxFolder)a1.Items.Single()).FolderPath);
		}

		[Fact]
		public void DefaultFolderIsFoundOrCreatedOnlyForAFirstSignIn()
		{
			var preferences = PreferencesManager.Preferences;
			preferences.CurrentUserHasLoggedInBefore = true;
			// After an earlier sign-in, with no upload folder chosen and none existing on the
			// server, nothing is created and false is returned.
			Assert.False(DropboxFolderManager.Instance.CreateAndSelectObsaDexFolder());
			Assert.Null(preferences.UploadFolderPath);

			preferences.CurrentUserHasLoggedInBefore = false;
			// On a first sign-in, the folder is created and selected, and its path is stored in
			// lower case.
			Assert.True(DropboxFolderManager.Instance.CreateAndSelectObsaDexFolder());
			Assert.Equal("/obsadex", preferences.UploadFolderPath);
			Assert.Equal("ObsaDex", preferences.UploadFolderName);

			preferences.UploadFolderPath = null;
			preferences.CurrentUserHasLoggedInBefore = true;
			// The folder now exists on the server, so even a returning user gets it found and
			// selected.
			Assert.True(DropboxFolderManager.Instance.CreateAndSelectObsaDexFolder());
			Assert.Equal("/obsadex", preferences.UploadFolderPath);
		}
	}

	public class PreferencesAndRequestTests : DropboxTestBase
	{
		[Fact]
		public void PreferencesPersistAcrossRunsAndResetToDefaults()
		{
			// The defaults are an empty FileName and PromptForSettings true.
			Assert.Equal("", PreferencesManager.Preferences.FileName);
			Assert.True(PreferencesManager.Preferences.PromptForSettings);
			PreferencesManager.Preferences.UploadFolderName = "Clips";
			PreferencesManager.Preferences.PromptForSettings = false;
			Assert.True(PreferencesManager.Write());
			PreferencesManager.Initialize(PreferencesDirectory);
			Assert.True(PreferencesManager.Write()); // a write before any read keeps what was saved

			PreferencesManager.Initialize(PreferencesDirectory);
			Assert.Equal("Clips", PreferencesManager.Preferences.UploadFolderName);
			Assert.False(PreferencesManager.Preferences.PromptForSettings);

			// Clearing also resets the file on disk, because the re-read after Initialize shows
			// the defaults again.
			PreferencesManager.ClearPreferences();
			PreferencesManager.Initialize(PreferencesDirectory);
			Assert.Null(PreferencesManager.Preferences.UploadFolderName);
			Assert.True(PreferencesManager.Preferences.PromptForSettings);
		}

		[Fact]
		public void UnreadablePreferencesFileGivesDefaults()
		{
			Directory.CreateDirectory(PreferencesDirectory);
			// The garbage file is written after the constructor's Initialize but before the first
			// Preferences access, so that read meets the bad file and must fall back to defaults
			// instead of throwing.
			File.WriteAllText(Path.Combine(PreferencesDirectory, PreferencesManager.PreferencesFileName), "<not xml");
			Assert.Equal("", PreferencesManager.Preferences.FileName);
		}

		[Fact]
		public void RequestThatThrowsThroughResultReportsFalseAndKeepsItsErrorUntilReset()
		{
			// The Wait throws because the path is missing. DoRequest catches this, returns false
			// and keeps the server's error summary as LastError.
			Assert.False(RequestManager.DoRequest(() => Client.Files.GetMetadataAsync("/missing").Wait()));
			Assert.Equal("path/not_found/", RequestManager.LastError.Message);
			// A later successful request returns true, but the earlier error stays in LastError
			// until Reset clears it.
			Assert.True(RequestManager.DoRequest(() => Task.FromResult(1).Wait()));
			RequestManager.Reset();
			Assert.Null(RequestManager.LastError);
		}
	}
}
