/*
 * Exercises the client classes for presentations, accounts, storage, web projects and assets end
 * to end against a fresh in-process server per test, with Capture used once to read the raw token
 * request. SignedIn builds a PresentationClient configured with the default user's password,
 * Storage builds a storage client from the SignIn provider, and TempFile and Download move bytes
 * to disk and back so uploaded content can be compared with what the server serves. Within bounds
 * awaits that might otherwise never end, so a sign-in failure fails the test instead of hanging
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Apis.WebAssembly;
using ObsaDex.CloudServices.Api.Clients.Account;
using ObsaDex.CloudServices.Api.Clients.AssetService;
using ObsaDex.CloudServices.Api.Clients.Presentation;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Clients.WebAssembly;
using ObsaDex.CloudServices.Api.OAuth;
using StandInServer;
using Xunit;
using static ObsaDex.CloudServices.Api.Tests.StandInAccount;

namespace ObsaDex.CloudServices.Api.Tests
{
	public class ClientJobsTests
	{
		/// <summary>
		/// The base URL without its trailing slash serves as the token service root in every config
		/// built here.
		/// </summary>
		private static string Url(Server server) => server.BaseUrl.TrimEnd('/');

		private static PresentationClient SignedIn(Server server, string password = "password")
		{
			// The same server is given as API address, second service address and token service,
			// with the default scope.
			var client = new PresentationClient(new PresentationConfig(server.BaseUrl, server.BaseUrl, ClientId, ClientSecret, Callback, Url(server), ApiScopes.StsDefaultScope));
			client.ConfigureUser("user@example.com", password);
			return client;
		}

		private static IStorageClient Storage(Server server) => new StorageClientFactory(server.BaseUrl).Create(SignIn(server));

		private static string TempFile(byte[] bytes)
		{
			var path = Path.GetTempFileName();
			File.WriteAllBytes(path, bytes);
			return path;
		}

		private static async Task<byte[]> Download(Uri uri)
		{
			using (var http = new HttpClient()) return await http.GetByteArrayAsync(uri);
		}

		/// <summary>Fails instead of hanging when the task does not end within ten seconds.</summary>
		private static async Task<T> Within<T>(Task<T> task)
		{
			// WhenAny returns whichever task ends first; if that is the ten-second delay,
			// Assert.Same fails, otherwise awaiting the task again yields its result or rethrows
			// its exception.
			Assert.Same(task, await Task.WhenAny(task, Task.Delay(10000)));
			return await task;
		}

		[Fact]
		public async Task SignInByPasswordIdOrProviderAndAsSiteCarriesTheStsTokenWhileFailuresEndTheTask()
		{
			using (var server = Server.Start())
			{
				var sts = server.Service<StandInServer.CloudServices>();
				var client = SignedIn(server);
				// Every entitlement asked for reports disabled.
				Assert.Equal("disabled", (await client.GetEntitlementsAsync(new[] { "pro" }))["pro"]);
				// Configuring by user id makes the client request a client_credentials token
				// instead of a password token.
				client.ConfigureUser(sts.Users[0].ObsaDexId);
				await client.GetEntitlementsAsync(new[] { "pro" });
				client.ConfigureAccessTokenProvider(SignIn(server));
				await client.GetEntitlementsAsync(new[] { "pro" });
				// The server's grant log shows one token request per configuration: password for
				// the first, client_credentials for the id form and password again from the SignIn
				// provider.
				Assert.Equal(new[] { "password", "client_credentials", "password" }, sts.TokenRequests);

				// A config built without the server addresses and with no scope fails with
				// PresentationClientException.
				await Assert.ThrowsAsync<PresentationClientException>(() => new PresentationClient(new PresentationConfig(ClientId, ClientSecret, Callback, Url(server), null)).GetEntitlementsAsync(new[] { "pro" }));
				// A wrong password fails with PresentationUserInvalidCredentials within ten
				// seconds.
				await Assert.ThrowsAsync<PresentationUserInvalidCredentials>(() => Within(SignedIn(server, "wrong").ValidateUserAndGetProfileAsync()));
				var account = new AccountClient(new ResourceOwnerPasswordCredentialAccessTokenProvider(new AccessTokenRequestConfig(ClientId, ClientSecret, Url(server), Callback, new string[0]), "user@example.com", "wrong"), server.BaseUrl);
				// An account client whose provider holds a wrong password fails with
				// InvalidCredentialsException.
				await Assert.ThrowsAsync<InvalidCredentialsException>(() => Within(account.GetUserForObsaDexIdAsync(sts.Users[0].ObsaDexId)));
			}

			// Capture answers every request with 503, so sign-in fails and only the token request
			// body is of interest.
			using (var capture = new Capture(503, "{}"))
			{
				var client = new PresentationClient(new PresentationConfig(capture.Url, capture.Url, ClientId, ClientSecret, Callback, capture.Url.TrimEnd('/'), "chosen.scope"));
				client.ConfigureUser("user@example.com", "password");
				await Assert.ThrowsAnyAsync<Exception>(() => Within(client.ValidateUserAndGetProfileAsync()));
				// The scope given in the config appears in the form body of the token request, and
				// Single shows the failed request was sent once.
				Assert.Contains("scope=chosen.scope", capture.Requests.Single().Body);
			}
		}

		[Fact]
		public async Task ValidatingTheSignedInUserReturnsItsProfile()
		{
			using (var server = Server.Start())
			{
				var profile = await SignedIn(server).ValidateUserAndGetProfileAsync();
				var user = server.Service<StandInServer.CloudServices>().Users[0];
				// The profile gives the default user's id, address and display name.
				Assert.Equal(new[] { user.ObsaDexId, user.Email, user.DisplayName }, new[] { profile.ObsaDexId, profile.EmailAddress, profile.DisplayName });
			}
		}

		[Fact]
		public async Task AccountClientReadsTheUsersEmailActivationAndDisplayName()
		{
			using (var server = Server.Start())
			{
				var user = server.Service<StandInServer.CloudServices>().AddUser("ann@example.com", "pw", "Ann");
				var account = new AccountClient(SignIn(server), server.BaseUrl);
				// The account client looks up a user added directly on the server, by id.
				var found = await account.GetUserForObsaDexIdAsync(user.ObsaDexId);
				Assert.Equal(new[] { user.ObsaDexId, "ann@example.com", "Ann" }, new[] { found.ObsaDexId, found.EmailAddress, found.DisplayName });
				// A user added on the server is reported as activated.
				Assert.True(found.IsActivated);
				// An unknown id fails with ProfileApiException.
				await Assert.ThrowsAsync<ObsaDex.CloudServices.Api.Apis.Profile.ProfileApiException>(() => Within(account.GetUserForObsaDexIdAsync("unknown")));
			}
		}

		[Fact]
		public async Task RegistrationTokensCarryTheirUrlUsesAndExpiry()
		{
			using (var server = Server.Start())
			{
				var client = SignedIn(server);
				// The four token requests use the defaults, a lifetime only, a use count only, and
				// both.
				var plain = await client.GetRegistrationTokenAsync();
				var hours = await client.GetRegistrationTokenAsync(TimeSpan.FromHours(2));
				var uses = await client.GetRegistrationTokenAsync(5u);
				var both = await client.GetRegistrationTokenAsync(TimeSpan.FromMinutes(30), 3u);

				// The consumption URL ends in a register path whose token query value equals the
				// token.
				Assert.EndsWith("/register?token=" + plain.Token, plain.ConsumptionUrl);
				// Without a use count a token allows one use; with one, it allows exactly that
				// many.
				Assert.Equal(new int?[] { 1, 1, 5, 3 }, new[] { plain, hours, uses, both }.Select(t => t.MaxUses));
				// Without a lifetime a token expires about 24 hours out, checked within six
				// minutes either side.
				Assert.InRange(plain.ExpirationDate.Value, DateTime.UtcNow.AddHours(23.9), DateTime.UtcNow.AddHours(24.1));
				Assert.InRange(hours.ExpirationDate.Value, DateTime.UtcNow.AddHours(1.9), DateTime.UtcNow.AddHours(2.1));
				Assert.InRange(both.ExpirationDate.Value, DateTime.UtcNow.AddMinutes(29), DateTime.UtcNow.AddMinutes(31));
				// Every request yields a distinct token.
				Assert.Equal(4, new[] { plain, hours, uses, both }.Select(t => t.Token).Distinct().Count());
			}
		}

		[Fact]
		public async Task PublishingAVideoStoresItsFilesAndPointsTheShareAndMediaAtThem()
		{
			using (var server = Server.Start())
			{
				var sts = server.Service<StandInServer.CloudServices>();
				var client = SignedIn(server);
				// Four temp files with distinct content, so each stored id can be matched to the
				// file it came from.
				var paths = new[] { "video", "poster", "sprites", "xmp" }.Select(n => TempFile(System.Text.Encoding.UTF8.GetBytes(n + " bytes"))).ToArray();

				var upload = await client.CreatePresentationAsync("Demo", "Public");
				// The description is set before completion, and the media record below holds it.
				upload.Description = "A demo";
				// The video, poster, sprites and XMP paths are passed in that order, with null for
				// the last argument.
				await upload.CompleteAsync(paths[0], paths[1], paths[2], paths[3], null);

				var share = await client.GetPresentationAsync(upload.ShareHash);
				Assert.Equal(new[] { upload.FileId, "Public", "Demo" }, new[] { share.FileId, share.Privacy, share.Title });
				// The share's file URI is the base URL, then watch and the share hash.
				Assert.Equal(server.BaseUrl + "watch/" + upload.ShareHash, share.FileUri);
				var storage = Storage(server);
				// Ids and paths are zipped in the same order as they were passed, and each id's
				// served content must equal its file.
				foreach (var (id, path) in new[] { upload.FileId, upload.PosterId, upload.SpriteId, upload.XmpId }.Zip(paths, (i, p) => (i, p)))
				{
					Assert.Equal(File.ReadAllBytes(path), await Download(await storage.GetContentUriAsync(id)));
				}

				// The media record holds the title, description and the three supporting file ids.
				var media = sts.Media[upload.FileId];
				Assert.Equal(new[] { "Demo", "A demo", upload.PosterId, upload.SpriteId, upload.XmpId },
					new[] { "title", "description", "posterFileId", "spritesFileId", "xmpFileId" }.Select(k => (string)media[k]));

				var again = await client.CreatePresentationDefaultPrivacyAsync("Again");
				// A second presentation reuses the stored video by id and gets the server's
				// default privacy.
				await again.CompleteWithExistingFileIdsAsync(upload.FileId);
				Assert.Equal(new[] { upload.FileId, StandInServer.CloudServices.DefaultPrivacy }, new[] { sts.Shares[again.ShareHash].FileId, sts.Shares[again.ShareHash].Privacy });

				// A blank id fails with ArgumentException before any request, an unknown id with
				// CompletePresentationFailedException, and a missing local file with
				// FileNotFoundException.
				await Assert.ThrowsAsync<ArgumentException>(() => upload.CompleteWithExistingFileIdsAsync(" "));
				await Assert.ThrowsAsync<CompletePresentationFailedException>(() => again.CompleteWithExistingFileIdsAsync("no-such-file"));
				await Assert.ThrowsAsync<FileNotFoundException>(() => again.CompleteAsync(paths[0] + ".missing", null));
				// The temp files are removed once all the checks that read them are done.
				Array.ForEach(paths, File.Delete);
				// Signing in with a wrong password makes presentation creation fail with
				// CreatePresentationFailedException.
				await Assert.ThrowsAsync<CreatePresentationFailedException>(() => SignedIn(server, "wrong").CreatePresentationDefaultPrivacyAsync("Bad"));
			}
		}

		[Fact]
		public async Task PresentationsAreReadAndDeletedAndEveryEntitlementIsDisabled()
		{
			using (var server = Server.Start())
			{
				var client = SignedIn(server);
				var upload = await client.CreatePresentationDefaultPrivacyAsync("To delete");
				Assert.Equal("To delete", (await client.GetPresentationAsync(upload.ShareHash)).Title);

				// After deletion both a read and a second delete fail, each with its own exception
				// type.
				await client.DeletePresentationAsync(upload.ShareHash);
				await Assert.ThrowsAsync<GetPresentationException>(() => client.GetPresentationAsync(upload.ShareHash));
				await Assert.ThrowsAsync<DeletePresentationException>(() => client.DeletePresentationAsync(upload.ShareHash));

				// Each requested entitlement is reported disabled in a map keyed by entitlement
				// name.
				var entitlements = await client.GetEntitlementsAsync(new[] { "pro", "storage" });
				Assert.Equal(new Dictionary<string, string> { { "pro", "disabled" }, { "storage", "disabled" } }, entitlements);
			}
		}

		[Fact]
		public async Task ChunkedUploadArrivesWholeResendsLostChunksAndDeletesACancelledFile()
		{
			using (var server = Server.Start())
			{
				var sts = server.Service<StandInServer.CloudServices>();
				// One byte over MaxChunkSize would already split the file; 1000 extra bytes make
				// two chunks, one full and one of 1000 bytes.
				var bytes = new byte[StorageClient.MaxChunkSize + 1000];
				// A fixed seed keeps the content the same on every run.
				new Random(4).NextBytes(bytes);
				var storage = Storage(server);
				var progress = new List<long>();
				var completed = new List<string>();
				storage.UploadProgressChanged += (s, e) => progress.Add(e.BytesSent);
				storage.UploadCompleted += (s, e) => completed.Add(e.FileName);
				storage.ShouldGenerateAssessment = true;
				// The server drops one chunk, and the download below still matches, so the lost
				// chunk must have been sent again.
				sts.ChunksToLose = 1;

				var path = TempFile(bytes);
				var file = await storage.UploadAsync(path);
				File.Delete(path);
				Assert.Equal(bytes, await Download(new Uri(file.ContentUrl)));
				// Progress starts at 0 and then reports after each chunk, MaxChunkSize and then
				// the full length; only the first three reports are checked.
				Assert.Equal(new long[] { 0, StorageClient.MaxChunkSize, bytes.Length }, progress.Take(3));
				Assert.Single(completed);
				// The assessment flag set on the client reaches the stored file.
				Assert.True(sts.Files[file.Id].ShouldGenerateAssessment);

				// A supporting file is stored with its parent id, its type and its name.
				var poster = await storage.UploadSupportingFileAsync(new MemoryStream(new byte[] { 1, 2, 3 }), "poster.png", file.Id, "poster");
				Assert.Equal(new[] { file.Id, "poster", "poster.png" }, new[] { sts.Files[poster.Id].ParentId, sts.Files[poster.Id].SupportingFileType, sts.Files[poster.Id].Name });

				// With 100 chunks to lose, resending stops and the upload fails with
				// UploadFailedException; the count is then reset so later uploads succeed.
				sts.ChunksToLose = 100;
				await Assert.ThrowsAsync<UploadFailedException>(() => storage.UploadAsync(new MemoryStream(bytes, 0, 10), "lost.bin"));
				sts.ChunksToLose = 0;

				var count = sts.Files.Count;
				// An already-cancelled token ends the upload with OperationCanceledException or a
				// subclass, and the unchanged file count shows no file is left behind.
				await Assert.ThrowsAnyAsync<OperationCanceledException>(() => storage.UploadAsync(new MemoryStream(bytes), "cancelled.bin", new CancellationToken(true)));
				Assert.Equal(count, sts.Files.Count);
			}
		}

		[Fact]
		public async Task StorageCopiesImportsChangesOwnersAndDeletesFiles()
		{
			using (var server = Server.Start())
			{
				var sts = server.Service<StandInServer.CloudServices>();
				var other = sts.AddUser("other@example.com", "pw");
				// Bytes are placed on the server's download service so a file can be created from
				// their URL.
				server.Service<UpdateDownloads>().Files["clip.mp4"] = new byte[] { 9, 8, 7 };
				var storage = Storage(server);
				var original = await storage.UploadAsync(new MemoryStream(new byte[] { 1, 2 }), "a.bin");
				Assert.True(await storage.IsFileCompleteAsync(original.Id));
				// The content URI for an id equals the ContentUrl the upload returned.
				Assert.Equal(original.ContentUrl, (await storage.GetContentUriAsync(original.Id)).AbsoluteUri);

				var copy = await storage.CopyFileAsync(original.Id);
				// A file made from a URL without a name takes the last path segment as its name;
				// the second call sets name and content type itself.
				var fromUrl = await storage.CreateFileFromUrlAsync(server.BaseUrl + "downloads/clip.mp4");
				var fromOwnUrl = await storage.CreateFileFromUrlAsync(original.ContentUrl, "b.bin", "application/octet-stream");
				Assert.NotEqual(original.Id, copy.Id);
				Assert.Equal(new byte[] { 1, 2 }, await Download(new Uri(copy.ContentUrl)));
				Assert.Equal(new byte[] { 9, 8, 7 }, await Download(new Uri(fromUrl.ContentUrl)));
				Assert.Equal(new[] { "clip.mp4", "b.bin" }, new[] { sts.Files[fromUrl.Id].Name, sts.Files[fromOwnUrl.Id].Name });
				// A URL with nothing behind it fails with RequestFormatException, and text that is
				// no URL fails with ArgumentException.
				await Assert.ThrowsAsync<RequestFormatException>(() => storage.CreateFileFromUrlAsync(server.BaseUrl + "downloads/none"));
				await Assert.ThrowsAsync<ArgumentException>(() => storage.CreateFileFromUrlAsync("not a url"));

				var published = await storage.CreateFileFromDestinationAndPublishIdAsync("library", "publish-1");
				// A file made from a destination and publish id is not yet complete, and records
				// that publish id.
				Assert.False(await storage.IsFileCompleteAsync(published.Id));
				Assert.Equal("publish-1", sts.Files[published.Id].PublishId);

				// Changing the owner returns the file's metadata with the new owner; an unknown
				// owner fails with RequestFormatException.
				var metadata = await storage.ChangeFileOwnerAsync(copy.Id, other.ObsaDexId);
				Assert.Equal(other.ObsaDexId, metadata.OwnerObsaDexId);
				await Assert.ThrowsAsync<RequestFormatException>(() => storage.ChangeFileOwnerAsync(copy.Id, "nobody"));

				await storage.DeleteFileAsync(original.Id);
				// After deletion every call on that id fails with InvalidCloudFileException.
				await Assert.ThrowsAsync<InvalidCloudFileException>(() => storage.IsFileCompleteAsync(original.Id));
				await Assert.ThrowsAsync<InvalidCloudFileException>(() => storage.CopyFileAsync(original.Id));
			}
		}

		[Fact]
		public async Task WebProjectsAreCreatedFetchedUpdatedUnderTheirETagQueriedDuplicatedAndDeleted()
		{
			using (var server = Server.Start())
			{
				// The factory makes unsaved projects with New and handles to stored projects with
				// Existing.
				var factory = new ProjectFactory(new WebAssemblyApi(SignIn(server), new ApiConfig(server.BaseUrl)));
				var project = factory.New();
				// Creation parameters come from a JSON text and a project name.
				project.ProjectCreationParameters = ExistingProjectProjectCreationRequest.FromJSONString("{\"scenes\":[1,2]}", "Tour");
				var created = await project.CreateAsync();
				Assert.Equal(PublishState.Unpublished, created.PublishState);

				// Two separate fetches of the same project give two handles, each with its own
				// copy of the stored state.
				var mine = await factory.Existing(created.ProjectId).FetchAsync();
				var theirs = await factory.Existing(created.ProjectId).FetchAsync();
				Assert.Equal("Tour", mine.ProjectName);
				Assert.Equal("{\"scenes\":[1,2]}", Newtonsoft.Json.JsonConvert.SerializeObject(mine.ProjectFileData));

				mine.ProjectName = "Tour 2";
				// The update from mine changes the stored version, so theirs, fetched earlier, is
				// refused with ObjectModifiedException under RejectIfChanged.
				await mine.UpdateAsync(ETagOption.RejectIfChanged);
				theirs.ProjectName = "Stale";
				await Assert.ThrowsAsync<ObjectModifiedException>(() => theirs.UpdateAsync(ETagOption.RejectIfChanged));
				var forced = factory.Existing(created.ProjectId);
				forced.ProjectName = "Stale";
				// ForceUpdateAsync on a handle that was never fetched writes the name anyway.
				await forced.ForceUpdateAsync();
				// Refreshing takes the forced name and the current version, which lets the next
				// RejectIfChanged update through.
				await mine.RefreshAsync();
				Assert.Equal("Stale", mine.ProjectName);
				// Project data can be any object; it is serialized to JSON when stored.
				mine.ProjectFileData = new { scenes = new[] { 3 } };
				await mine.UpdateAsync(ETagOption.RejectIfChanged);
				await mine.SetTitleAsync("Final");
				// SetTitleAsync also changes the name on the handle itself.
				Assert.Equal("Final", mine.ProjectName);
				await theirs.RefreshAsync();
				Assert.Equal("{\"scenes\":[3]}", Newtonsoft.Json.JsonConvert.SerializeObject(theirs.ProjectFileData));

				// The duplicate keeps the name and output id and takes the given server URL.
				var copy = await mine.Duplicate("http://127.0.0.1/transfer").CreateAsync();
				Assert.Equal(new[] { "Final", "http://127.0.0.1/transfer", mine.OutputId }, new[] { copy.ProjectName, copy.ServerUrl, copy.OutputId });
				// Queries use OData text; a filter on name and server URL joined by and finds only
				// the copy, and $top=5 returns both projects.
				Assert.Equal(new[] { copy.ProjectId }, (await factory.QueryAsync("$filter=ProjectName eq 'Final' and ServerUrl eq 'http://127.0.0.1/transfer'")).Select(p => p.ProjectId));
				Assert.Equal(2, (await factory.QueryAsync("$top=5")).Count());

				await factory.Existing(created.ProjectId).DeleteAsync();
				// After deletion a fetch throws ProjectNotFoundException.
				await Assert.ThrowsAsync<ProjectNotFoundException>(() => factory.Existing(created.ProjectId).FetchAsync());
				// A startswith filter is refused with WebAssemblyException.
				await Assert.ThrowsAsync<WebAssemblyException>(() => factory.QueryAsync("$filter=startswith(ProjectName,'F')"));
			}
		}

		[Fact]
		public async Task AssetCollectionsAndAssetsAreKeptWithTheirDatesAndNamesAreUnique()
		{
			using (var server = Server.Start())
			{
				// The writing client signs in with the asset-modify scope; the reading client gets
				// only the base URL and false, and its create below is refused.
				var client = new AssetClient(new AssetConfig(server.BaseUrl, ClientId, ClientSecret, Callback, Url(server), ApiScopes.AssetsModify));
				var reader = new AssetClient(new AssetConfig(server.BaseUrl), false);
				await client.CreateCollectionAsync("banners", "Banners", "Start-screen banners");
				// A second collection with the same key throws ResourceAlreadyExistsException.
				await Assert.ThrowsAsync<ResourceAlreadyExistsException>(() => client.CreateCollectionAsync("banners", "Again", "Again"));
				Assert.Equal("Banners", (await reader.GetAllCollectionsAsync()).Single().Title);
				await Assert.ThrowsAsync<AssetClientException>(() => reader.CreateCollectionAsync("other", "Other", "Other"));

				var spring = await client.CreateAssetAsync("banners", "spring-sale", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), "<b>Spring</b>");
				await client.CreateAssetAsync("banners", "summer", new DateTime(2026, 6, 1), new DateTime(2026, 6, 30), "Summer");
				// A repeated asset name in one collection throws ResourceAlreadyExistsException,
				// and an unknown collection throws ResourceDoesNotExistException.
				await Assert.ThrowsAsync<ResourceAlreadyExistsException>(() => client.CreateAssetAsync("banners", "summer", DateTime.Today, DateTime.Today, "x"));
				await Assert.ThrowsAsync<ResourceDoesNotExistException>(() => client.CreateAssetAsync("missing", "a", DateTime.Today, DateTime.Today, "x"));

				var read = await reader.GetAssetAsync("banners", spring.AssetKey);
				// Start and end dates read back exactly as they were written.
				Assert.Equal(new[] { new DateTime(2026, 3, 1), new DateTime(2026, 3, 31) }, new[] { read.StartDate, read.EndDate });
				Assert.Equal("<b>Spring</b>", read.Content);
				Assert.Equal(new[] { "spring-sale", "summer" }, (await reader.GetAssetsInCollectionAsync("banners")).Select(a => a.Name));
				// The second argument narrows the listing by name, so summ matches only summer.
				Assert.Equal(new[] { "summer" }, (await reader.GetAssetsInCollectionAsync("banners", "summ")).Select(a => a.Name));

				await client.DeleteAssetAsync("banners", spring.AssetKey);
				await Assert.ThrowsAsync<ResourceDoesNotExistException>(() => reader.GetAssetAsync("banners", spring.AssetKey));
				await client.DeleteCollectionAsync("banners");
				// After deleting the asset and then its collection, no collection is left.
				Assert.Empty(await reader.GetAllCollectionsAsync());
			}
		}
	}
}
