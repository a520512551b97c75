/*
 * Exercises each public API class end to end against an in-process server that every test starts
 * and disposes, checking both the returned data and the exception type each failure maps to. Most
 * tests sign in through SignIn from the statically imported StandInAccount and build an API object
 * on server.BaseUrl, then seed or inspect server state through
 * server.Service<StandInServer.CloudServices>() to add users, slow thumbnails or read what was
 * posted. Store and Share are the shared setup path: Store runs the reserve, chunk and complete
 * sequence for one file, and Share wraps a stored file in a public share, so tests that list
 * videos or group media call them first. Two tests need no server, and the last one checks the raw
 * complete request that Capture records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Activation;
using ObsaDex.CloudServices.Api.Apis.Assessment;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.Apis.Profile;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.SystemWrapper;
using StandInServer;
using Xunit;
using static ObsaDex.CloudServices.Api.Tests.StandInAccount;

namespace ObsaDex.CloudServices.Api.Tests
{
	/// <summary>The public API classes of ObsaDex.CloudServices.Api, each job end to end against the cloud stand-in.</summary>
	public class ApiJobsTests
	{
		/// <summary>Stores a file through the storage API, as an upload does.</summary>
		private static async Task<string> Store(Server server, IOauth2AccessTokenProvider provider, string name, string content)
		{
			// The storage API takes the base URL as a string, unlike the ApiConfig that the share
			// and media APIs take.
			var storage = new ObsaDexStorageApi(provider, server.BaseUrl);
			// The upload sequence starts here: NewUploadAsync reserves a file id, and the content
			// is attached to that id by the chunk and complete calls below, in that order.
			var id = (await storage.NewUploadAsync(new NewUploadDetails(name))).FileId;
			var bytes = System.Text.Encoding.UTF8.GetBytes(content);
			// The whole content goes as one chunk at index 0, with its UTF-8 byte count as the
			// size.
			await storage.UploadFileChunkAsync(id, 0, new MemoryStreamWrap(bytes), bytes.Length);
			// Passing the byte count both as the chunk size and as the total gives one expected
			// chunk, index 0 of that size (compare size 4 over 10 bytes giving 4, 4 and 2 in the
			// last test), so the list matches the single chunk just sent.
			await storage.CompleteAsync(id, new ExpectedChunkCalculator(bytes.Length).Calculate(bytes.Length), ConflictHandlingMode.UseExpectedChunks);
			// The returned id is what shares, metadata, thumbnails and assessments are created
			// from.
			return id;
		}

		/// <summary>Stores a video and shares it; media tags, when given, are posted for it.</summary>
		private static async Task<string> Share(Server server, IOauth2AccessTokenProvider provider, string title, params string[] tags)
		{
			// The file is named after the title, so each shared video can be told apart in
			// listings.
			var fileId = await Store(server, provider, title + ".mp4", "video " + title);
			// Shares are public here, so they show up in owned-video and group-media listings.
			var share = await new ShareApi(provider, new ApiConfig(server.BaseUrl)).CreateShareAsync(new CreateShareRequest { FileId = fileId, Title = title, Privacy = "Public" });
			// Media details are posted only when tags are given; the tests pass "downloadable" on
			// some videos, and the isDownloadable filters below pick exactly those.
			if (tags.Length > 0) await new MediaApi(provider, new ApiConfig(server.BaseUrl)).PostMediaAsync(new MediaInfo { VideoId = fileId, Title = title, Tags = tags });
			// The share hash is the handle that owned-video, group-media and paging calls return
			// and accept.
			return share.Hash;
		}

		/// <summary>
		/// No token provider is given, so this call must succeed without signing in.
		/// </summary>
		[Fact]
		public async Task InstanceApiDescribesTheServerWithoutAToken()
		{
			using (var server = Server.Start())
			{
				var info = await new InstanceApi(new ApiConfig(server.BaseUrl)).GetServerInformationAsync();

				// The server reports its configured client id, and its description contains the
				// loopback address with the port it was started on.
				Assert.Equal("stand-in-client", info.ClientId);
				Assert.Contains("127.0.0.1:" + server.Port, info.InstanceDescription);
			}
		}

		[Fact]
		public async Task UserApiProvisionsUsersAndListsTheUsersProfileVideosAndGroups()
		{
			using (var server = Server.Start())
			{
				// SignIn signs in the server's default user; the profile and owned videos below
				// belong to that user, not to the provisioned one.
				var provider = SignIn(server);
				var api = new UserApi(provider, new ApiConfig(server.BaseUrl));
				// Provisioning with an address and a display name creates a new user and returns
				// its id.
				var created = await api.EnsureUserIsProvisionedAsync("new@example.com", "New");
				// Provisioning again with the same address in upper case must return the same id,
				// so repeat calls neither fail nor create a second user.
				Assert.Equal(created.ObsaDexId, (await api.EnsureUserIsProvisionedAsync("NEW@example.com")).ObsaDexId);
				// By-id provisioning answers true for a known id but throws
				// EntityNotFoundException for an unknown one rather than answering false.
				Assert.True(await api.EnsureUserIsProvisionedByObsaDexIdAsync(created.ObsaDexId));
				await Assert.ThrowsAsync<EntityNotFoundException>(() => api.EnsureUserIsProvisionedByObsaDexIdAsync("unknown"));

				var profile = await api.GetProfileAsync();
				Assert.Equal("user@example.com", profile.EmailAddress);
				// Three shares in creation order: first carries the downloadable tag, second has
				// no media details at all, and third has a different tag.
				var first = await Share(server, provider, "first", "downloadable");
				var second = await Share(server, provider, "second");
				await Share(server, provider, "third", "other");
				// An empty request lists the signed-in user's videos in creation order.
				Assert.Equal(new[] { "first", "second", "third" }, (await api.GetOwnedVideosAsync(new GetOwnedVideosRequest())).Select(v => v.Title).ToArray());
				// Given the owner id, a count of 1 and the hash of first, the one result is
				// second, the video that follows first.
				Assert.Equal(second, (await api.GetOwnedVideosAsync(new GetOwnedVideosRequest(profile.ObsaDexId, 1, first))).Single().Hash);
				// A blank owner id still lists the signed-in user's videos, and the downloadable
				// filter leaves only first.
				Assert.Equal(first, (await api.GetOwnedVideosAsync(new GetOwnedVideosRequest(" ", isDownloadable: true))).Single().Hash);
				// With isDownloadable false the two videos without that tag remain, second and
				// third, so untagged videos count as not downloadable.
				Assert.Equal(2, (await api.GetOwnedVideosAsync(new GetOwnedVideosRequest(isDownloadable: false))).Count);
				// The signed-in user belongs to one group, while a freshly provisioned user
				// belongs to none.
				Assert.Equal("stand-in-group", (await api.GetGroupsAsync(new GetUserGroupsRequest())).Single().Id);
				Assert.Empty(await api.GetGroupsAsync(new GetUserGroupsRequest(created.ObsaDexId)));
			}
		}

		[Fact]
		public async Task GroupApiManagesMembersAndMedia()
		{
			using (var server = Server.Start())
			{
				var provider = SignIn(server);
				var api = new GroupApi(provider, new ApiConfig(server.BaseUrl));
				// A member added with the viewer role is listed after the existing owner, each
				// shown here as address and role joined by a colon.
				await api.AddMemberToGroupAsync("bob@example.com", "viewer", "stand-in-group");
				Assert.Equal(new[] { "user@example.com:owner", "bob@example.com:viewer" }, (await api.GetGroupMembersAsync("stand-in-group")).Select(m => m.EmailAddress + ":" + m.Role).ToArray());
				// Adding the same member again, in different case and with a different role, still
				// throws UserAlreadyInGroupException.
				await Assert.ThrowsAsync<UserAlreadyInGroupException>(() => api.AddMemberToGroupAsync("BOB@example.com", "owner", "stand-in-group"));

				var kept = await Share(server, provider, "kept", "downloadable");
				var other = await Share(server, provider, "other");
				// Both shares are attached to the group before paging, so the group holds two
				// media items.
				await api.AddMediaToGroupAsync(kept, "stand-in-group");
				await api.AddMediaToGroupAsync(other, "stand-in-group");
				// Group media pages the same way as owned videos: a count of 1 after kept returns
				// other.
				Assert.Equal(other, (await api.GetMediaAsync(new GetGroupMediaRequest("stand-in-group", 1, kept))).Single().Hash);
				// The downloadable filter keeps only kept, the share whose media carries that tag.
				Assert.Equal(kept, (await api.GetMediaAsync(new GetGroupMediaRequest("stand-in-group", isDownloadable: true))).Single().Hash);
				await api.RemoveMediaFromGroupAsync(kept, "stand-in-group");
				// After removal only other is left in the group.
				Assert.Equal(other, (await api.GetMediaAsync(new GetGroupMediaRequest("stand-in-group"))).Single().Hash);
				// An unknown media hash fails with ArgumentException, whereas an unknown group
				// below fails with EntityNotFoundException.
				await Assert.ThrowsAsync<ArgumentException>(() => api.AddMediaToGroupAsync("unknown", "stand-in-group"));
				await Assert.ThrowsAsync<EntityNotFoundException>(() => api.GetGroupMembersAsync("unknown"));
			}
		}

		[Fact]
		public async Task ShareApiCreatesReadsUpdatesAndDeletesAShareAndMediaApiPostsItsDetails()
		{
			using (var server = Server.Start())
			{
				var provider = SignIn(server);
				var api = new ShareApi(provider, new ApiConfig(server.BaseUrl));
				var fileId = await Store(server, provider, "clip.mp4", "video");
				// The share is created without a privacy value; the update then sets it, and the
				// read checks that the update took.
				var share = await api.CreateShareAsync(new CreateShareRequest { FileId = fileId, Title = "Clip" });
				await api.UpdateShareAsync(share.Hash, new UpdateShareRequest { Privacy = "Public" });
				var read = await api.GetShareAsync(share.Hash);
				// The read share keeps the file id and title from creation and the URL returned at
				// creation.
				Assert.Equal(new[] { fileId, "Clip", "Public", share.Url }, new[] { read.FileId, read.Title, read.Privacy, read.Url });

				// Thumbnail entries carry an offset and a rectangle given as four integers.
				var media = new MediaInfo { VideoId = fileId, Title = "Clip", Thumbnails = new List<ThumbnailInfo> { new ThumbnailInfo { offset = 5, rect = new List<int> { 0, 0, 64, 36 } } } };
				await new MediaApi(provider, new ApiConfig(server.BaseUrl)).PostMediaAsync(media);
				// Reads the posted record straight from the server's media store: the thumbnails
				// must serialize with lowercase offset and rect keys and the rect as a plain
				// integer array.
				Assert.Equal("[{\"offset\":5,\"rect\":[0,0,64,36]}]", server.Service<StandInServer.CloudServices>().Media[fileId]["thumbnails"].ToString(Newtonsoft.Json.Formatting.None));
				// Media for an unknown video id is refused with PostMediaException.
				await Assert.ThrowsAsync<PostMediaException>(() => new MediaApi(provider, new ApiConfig(server.BaseUrl)).PostMediaAsync(new MediaInfo { VideoId = "unknown" }));

				await api.DeleteShareAsync(share.Hash);
				// After deletion a read throws GetShareException, and a second delete throws
				// DeleteShareException, so deleting is not silently repeatable.
				await Assert.ThrowsAsync<GetShareException>(() => api.GetShareAsync(share.Hash));
				await Assert.ThrowsAsync<DeleteShareException>(() => api.DeleteShareAsync(share.Hash));
			}
		}

		[Fact]
		public async Task FileMetadataApiReadsAndSetsMetadataAndThumbnailsAreMadeAfterTheRequest()
		{
			using (var server = Server.Start())
			{
				var provider = SignIn(server);
				// This API takes the base address as a Uri rather than a string.
				var api = new FileMetadataApi(provider, new Uri(server.BaseUrl));
				var fileId = await Store(server, provider, "clip.mp4", "video");
				// The XMP file holds one rating attribute and one format element, both to be
				// copied into the video's metadata.
				var xmpId = await Store(server, provider, "clip.xmp", "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">"
					+ "<rdf:Description xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:xmp=\"http://ns.adobe.com/xap/1.0/\" xmp:Rating=\"4\"><dc:format>video/mp4</dc:format></rdf:Description></rdf:RDF></x:xmpmeta>");
				// A hand-set entry is written before the XMP import, and the expected order below
				// keeps it first.
				await api.SetAsync(fileId, new MetadataEntry { Name = "camera", Value = "cam1" });
				await api.UpdateFromXmpAsync(fileId, xmpId);
				var metadata = await api.GetAsync(fileId);
				Assert.True(metadata.IsReady);
				// Imported names keep their XMP prefixes, and the attribute comes before the child
				// element after the hand-set entry.
				Assert.Equal(new[] { "camera=cam1", "xmp:Rating=4", "dc:format=video/mp4" }, metadata.Metadata.Select(m => m.Name + "=" + m.Value).ToArray());
				// The bulk read skips unknown ids instead of failing, while the single read of an
				// unknown id throws IdNotFoundException.
				Assert.Equal(new[] { fileId }, (await api.GetAsync(new[] { "unknown", fileId })).Select(m => m.Id).ToArray());
				await Assert.ThrowsAsync<IdNotFoundException>(() => api.GetAsync("unknown"));
				// Using the video itself as the XMP source fails with RequestFormatException,
				// since its content is not XMP.
				await Assert.ThrowsAsync<RequestFormatException>(() => api.UpdateFromXmpAsync(fileId, fileId));

				// A three-second delay on thumbnail creation makes the not-ready state observable
				// right after the request.
				server.Service<StandInServer.CloudServices>().ThumbnailDelay = TimeSpan.FromSeconds(3);
				var thumbnails = new ThumbnailApi(new Uri(server.BaseUrl), new Uri(server.BaseUrl), provider);
				// The thumbnail URL is built as the base URL, then v6/files, the file id, the
				// folder and the file name.
				var thumbnail = await thumbnails.CreateThumbnailAsync(fileId, new ThumbnailRequestInfo("t1.png") { Folder = "thumbs" });
				Assert.Equal(server.BaseUrl + "v6/files/" + fileId + "/thumbs/t1.png", thumbnail.Url);
				Assert.False(await thumbnail.IsReadyAsync());
				var waited = System.Diagnostics.Stopwatch.StartNew();
				while (!await thumbnail.IsReadyAsync() && waited.Elapsed.TotalSeconds < 10) await Task.Delay(50);
				Assert.True(await thumbnail.IsReadyAsync());
				// Once ready, the thumbnail appears in the file's metadata with the same URL the
				// request returned.
				Assert.Equal(thumbnail.Url, (await api.GetAsync(fileId)).Thumbnails.Single().Url);
				// A thumbnail read for an unknown file, with no folder, throws
				// IdNotFoundException.
				await Assert.ThrowsAsync<IdNotFoundException>(() => thumbnails.GetThumbnailAsync("unknown", null, "t.png"));
			}
		}

		[Fact]
		public async Task ProfileApiCreatesReadsPatchesQueriesAndDeletesNamedProfiles()
		{
			using (var server = Server.Start())
			{
				// A second user is added directly on the server; the API signs in as the default
				// user but writes that user's profiles.
				var ann = server.Service<StandInServer.CloudServices>().AddUser("ann@example.com", "pw", "Ann");
				// An extra path is appended to the base URL, and every call below still reaches
				// the server.
				var api = new ProfileApi(SignIn(server), server.BaseUrl + "ignored/path");
				var profile = new UserProfile(ann.ObsaDexId, "settings");
				profile.Data["theme"] = new ProfileItem("dark");
				// An array item is stored as JSON text together with the Array type, so it can be
				// read back as a list.
				profile.Data["tags"] = new ProfileItem("[\"a\",\"b\"]", ProfileItemType.Array);
				await api.CreateProfileAsync(profile);
				// Creating a profile that already exists throws ProfileAlreadyExistsException
				// instead of overwriting it.
				await Assert.ThrowsAsync<ProfileAlreadyExistsException>(() => api.CreateProfileAsync(profile));

				// The upsert sends only theme after tags is removed locally, yet the read below
				// still has tags, so upsert merges keys into the stored profile rather than
				// replacing it.
				profile.Data.Remove("tags");
				profile.Data["theme"] = new ProfileItem("light");
				await api.UpsertProfileAsync(profile);
				var read = await api.GetProfileAsync(ann.ObsaDexId, "settings");
				Assert.Equal("light", read.Data["theme"].RawValue);
				// AsType turns the stored JSON array text back into a string list.
				Assert.Equal(new[] { "a", "b" }, read.Data["tags"].AsType<List<string>>());

				await api.UpsertProfileAsync(new UserProfile(ann.ObsaDexId, "other", new Dictionary<string, ProfileItem> { { "theme", new ProfileItem("blue") } }));
				// Filtering by profile name and by key returns a map keyed by profile name,
				// holding only the one requested key.
				var filtered = await api.GetProfilesAsync(ann.ObsaDexId, new[] { "other" }, new[] { "theme" });
				Assert.Equal("blue", filtered.Single().Value.Data.Single().Value.RawValue);

				var byEmail = await api.GetProfileByEmailAsync("ann@example.com", "settings");
				Assert.Equal(ann.ObsaDexId, byEmail.ObsaDexId);
				// An unknown address gives null rather than an exception.
				Assert.Null(await api.GetProfileByEmailAsync("nobody@example.com", "settings"));
				// The multi-user read ignores the unknown id; with the key filter on tags, only
				// the settings profile, the one that still has tags, comes back for the known
				// user.
				var many = await api.GetProfilesByObsaDexIdForMultipleUsersAsync(new[] { ann.ObsaDexId, "unknown" }, keys: new[] { "tags" });
				Assert.Equal("settings", many[ann.ObsaDexId].Single().ProfileName);

				// The first delete answers true and the second false, after which a read throws
				// ProfileNotFoundException.
				Assert.True(await api.DeleteProfileAsync(ann.ObsaDexId, "settings"));
				Assert.False(await api.DeleteProfileAsync(ann.ObsaDexId, "settings"));
				await Assert.ThrowsAsync<ProfileNotFoundException>(() => api.GetProfileAsync(ann.ObsaDexId, "settings"));
			}
		}

		[Fact]
		public async Task ProfileApiResolvesMeToTheSignedInUser()
		{
			using (var server = Server.Start())
			{
				var api = new ProfileApi(SignIn(server), server.BaseUrl);
				// The id "me" stands for the signed-in user when creating, reading and listing
				// profiles.
				await api.CreateProfileAsync(new UserProfile("me", "prefs", new Dictionary<string, ProfileItem> { { "displayName", new ProfileItem("Me") } }));
				// Single holds because this test adds no user besides the default one.
				var user = server.Service<StandInServer.CloudServices>().Users.Single();

				Assert.Equal(user.ObsaDexId, (await api.GetProfileAsync("me", "prefs")).ObsaDexId);
				Assert.Equal("Me", (await api.GetProfilesAsync("me"))["prefs"].Data["displayName"].RawValue);
				// A ProfileApi built from a URL alone has no token provider, and its call fails
				// with UnauthorizedException.
				await Assert.ThrowsAsync<UnauthorizedException>(() => new ProfileApi(server.BaseUrl).GetProfilesAsync("me"));
			}
		}

		[Fact]
		public async Task LibraryApiListsAndRemovesDestinationsPublishesAndReadsJobsAndPublishes()
		{
			using (var server = Server.Start())
			{
				var api = new LibraryApi(SignIn(server), new ApiConfig(server.BaseUrl));
				// The user has two destinations, listed as the storage library first and the team
				// site second.
				var all = await api.GetUserDestinationsAsync();
				Assert.Equal(new[] { DestinationType.ObsaDexStorage, DestinationType.SharePointTeamSite }, all.Select(d => d.DestinationType).ToArray());
				// Filtering by the Captures action leaves only library, and filtering by type
				// leaves only teamsite.
				Assert.Equal("library", (await api.GetUserDestinationsAsync(DestinationAction.Captures)).Single().DestinationId);
				Assert.Equal("teamsite", (await api.GetUserDestinationsAsync(DestinationType.SharePointTeamSite)).Single().DestinationId);

				// Three publishes to library, the first and third into the docs folder, so folder
				// listings hold two and the full listing three.
				var put = await api.PutFileInDestinationAsync(new PutFileRequest(new List<PublishRequest>
				{
					new PublishRequest("library", "file1", "docs"), new PublishRequest("library", "file2"), new PublishRequest("library", "file3", "docs")
				}));
				// The job of a publish already reports Completed when read back, and an unknown
				// job id throws JobDoesNotExistException.
				Assert.Equal(JobStatus.Completed, (await api.GetJobAsync(put.Jobs[0].JobId)).Status);
				await Assert.ThrowsAsync<JobDoesNotExistException>(() => api.GetJobAsync("unknown"));

				// Taking one item from the docs folder returns file1 with NextPageStartIndex 1,
				// the index where the next page begins.
				var page = await api.ListPublishesAsync("library", "docs", new LibraryApiPaginationOption { Take = 1 });
				Assert.Equal(1, page.NextPageStartIndex);
				Assert.Equal("file1", page.Publishes.Single().FileName);
				// Without a folder the listing covers all three publishes; starting at index 1
				// yields file2 and file3 and no next index, since the end was reached.
				var rest = await api.ListPublishesAsync("library", new LibraryApiPaginationOption { StartIndex = 1 });
				Assert.Null(rest.NextPageStartIndex);
				Assert.Equal(new[] { "file2", "file3" }, rest.Publishes.Select(p => p.Title));
				Assert.Equal("file3", (await api.GetPublishAsync("library", rest.Publishes[1].PublishId)).Title);
				// A publish id is only found under its own destination; looking it up under
				// teamsite throws PublishDoesNotExistException.
				await Assert.ThrowsAsync<PublishDoesNotExistException>(() => api.GetPublishAsync("teamsite", rest.Publishes[1].PublishId));

				// Removing a destination answers true, after which both listing and a second
				// removal throw DestinationDoesNotExistException.
				Assert.True(await api.RemoveDestinationAsync("library"));
				await Assert.ThrowsAsync<DestinationDoesNotExistException>(() => api.ListPublishesAsync("library"));
				await Assert.ThrowsAsync<DestinationDoesNotExistException>(() => api.RemoveDestinationAsync("library"));
			}
		}

		[Fact]
		public async Task PublishingToADestinationWhoseSignInExpiredAsksToUpdateTheCredentials()
		{
			using (var server = Server.Start())
			{
				var api = new LibraryApi(SignIn(server), new ApiConfig(server.BaseUrl));
				// The batch mixes a working destination with teamsite, whose sign-in has expired.
				var e = await Assert.ThrowsAsync<UpdateAuthCredentialsException>(() =>
					api.PutFileInDestinationAsync(new PutFileRequest(new List<PublishRequest> { new PublishRequest("library", "file1"), new PublishRequest("teamsite", "file1") })));

				// The exception's Data carries the re-authentication address under
				// UpdateAuthenticationUriKey: the base URL, then api/v1/destinations, the
				// destination id and auth.
				Assert.Equal(server.BaseUrl + "api/v1/destinations/teamsite/auth", e.Data[LibraryApi.UpdateAuthenticationUriKey].ToString());
				// The library entry of the failed batch was not published either, so the batch
				// fails as a whole.
				Assert.Empty((await api.ListPublishesAsync("library")).Publishes);
				// An unknown destination fails with LibraryApiException, whose Data holds the HTTP
				// status 404 under ResponseHttpStatusCodeKey.
				var missing = await Assert.ThrowsAsync<LibraryApiException>(() => api.PutFileInDestinationAsync(new PutFileRequest(new List<PublishRequest> { new PublishRequest("nowhere", "f") })));
				Assert.Equal(System.Net.HttpStatusCode.NotFound, missing.Data[LibraryApi.ResponseHttpStatusCodeKey]);
			}
		}

		[Fact]
		public async Task CapturesApiPublishesListsReadsAndDeletesAUsersCaptures()
		{
			using (var server = Server.Start())
			{
				var api = new CapturesApi(SignIn(server), new ApiConfig(server.BaseUrl));
				var me = server.Service<StandInServer.CloudServices>().Users.Single().ObsaDexId;
				// Each publish request produces one job, so two requests give two jobs.
				var published = await api.PublishCapturesAsync(new CapturePublishRequest { PublishRequests = new List<PublishRequest> { new PublishRequest("library", "a"), new PublishRequest("library", "b") } });
				Assert.Equal(2, published.Jobs.Count);

				// Starting at index 1 with room for five skips a and leaves only b.
				var listing = await api.ListCapturesAsync(me, new CapturesApiPaginationOption { StartIndex = 1, Take = 5 });
				var b = listing.Publishes.Single();
				Assert.Equal("b", b.Title);
				Assert.Equal(b.PublishId, (await api.GetCaptureDetailAsync(b.PublishId)).PublishId);
				// Deleting b answers true, after which its detail read throws
				// PublishDoesNotExistException.
				Assert.True(await api.DeleteCaptureAsync(me, b.PublishId));
				await Assert.ThrowsAsync<PublishDoesNotExistException>(() => api.GetCaptureDetailAsync(b.PublishId));
				// Listing with no arguments reads the signed-in user's captures.
				Assert.Equal(new[] { "a" }, (await api.ListCapturesAsync()).Publishes.Select(p => p.Title));
				// An unknown user fails with PublishDoesNotExistException rather than giving an
				// empty list.
				await Assert.ThrowsAsync<PublishDoesNotExistException>(() => api.ListCapturesAsync("unknown-user"));
			}
		}

		[Fact]
		public async Task TheLicenceServiceAcceptsNoKeyAndHoldsNone()
		{
			using (var server = Server.Start())
			{
				var api = new ActivationKeyApi(SignIn(server), new ApiConfig(server.BaseUrl));
				var me = server.Service<StandInServer.CloudServices>().Users.Single().ObsaDexId;

				// Every key is refused with UnacceptableKeyException carrying status 406.
				var refused = await Assert.ThrowsAsync<UnacceptableKeyException>(() => api.AddKeyAsync(me, "ANY-KEY"));
				Assert.Equal(System.Net.HttpStatusCode.NotAcceptable, refused.StatusCode);
				// The empty key list still names the user it belongs to.
				var keys = await api.GetKeysAsync(me);
				Assert.Empty(keys);
				Assert.Equal(me, keys.ObsaDexId);
				// Deleting a key that was never added completes without an exception.
				await api.DeleteKeyAsync(me, "ANY-KEY");
				// Without a token provider the key read fails with
				// UnexpectedServerResponseException.
				await Assert.ThrowsAsync<UnexpectedServerResponseException>(() => new ActivationKeyApi(null, new ApiConfig(server.BaseUrl)).GetKeysAsync(me));
			}
		}

		[Fact]
		public async Task AssessmentApiRunsAnAssessmentOfAStoredMediaFromCreationToDeletion()
		{
			using (var server = Server.Start())
			{
				var provider = SignIn(server);
				var services = server.Service<StandInServer.CloudServices>();
				var ann = services.AddUser("ann@example.com", "pw", "Ann");
				// The base URL is passed without its trailing slash, yet the edit URL below keeps
				// a single slash before assessments.
				var api = new AssessmentApi(provider, server.BaseUrl.TrimEnd('/'));
				var created = await api.CreateAssessmentAsync(new CreateAssessmentModel { StorageMediaId = await Store(server, provider, "quiz.mp4", "video"), Title = "Quiz" });
				// The edit URL is the base URL, then assessments, the assessment id and edit.
				Assert.Equal(server.BaseUrl + "assessments/" + created.Id + "/edit", created.EditUrl.AbsoluteUri);
				// A response with grade 0.75 from the second user is added directly on the server,
				// so the reads below have one response to report.
				services.AddAssessmentResponse(created.Id, ann, 0.75);

				Assert.Equal("Quiz", (await api.GetAssessmentAsync(created.Id)).Title);
				Assert.Equal(0.75, (await api.GetAssessmentResponsesAsync(created.Id)).GetResponsesByEmail("ann@example.com").Single().Grade);
				Assert.Equal(ann.ObsaDexId, (await api.GetAnalyticsReportAsync(created.Id)).UsersWithAnyView.Single().ObsaDexId);
				// The CSV has a header row and one row per response, each ending with a newline.
				Assert.Equal("Email,Name,Grade\nann@example.com,Ann,0.75\n", await api.GetAssessmentDetailsCsv(created.Id));
				// After transfer the assessment's owner id is the second user's id.
				await api.TransferAssessmentOwnershipAsync(created.Id, ann.ObsaDexId);
				Assert.Equal(ann.ObsaDexId, (await api.GetAssessmentAsync(created.Id)).ObsaDexId);
				// Clearing answers true, and the details CSV is then null rather than a
				// header-only text.
				Assert.True(await api.ClearAssessmentDataAsync(created.Id));
				Assert.Null(await api.GetAssessmentDetailsCsv(created.Id));

				// Deletion answers true; afterwards a read throws AssessmentNotFoundException
				// while the analytics report comes back empty instead of failing.
				Assert.True(await api.DeleteAssessmentAsync(created.Id, true));
				await Assert.ThrowsAsync<AssessmentNotFoundException>(() => api.GetAssessmentAsync(created.Id));
				Assert.Empty((await api.GetAnalyticsReportAsync(created.Id)).UsersWithAnyView);
				// A second deletion answers false, and creating from unknown media throws
				// AssessmentApiException.
				Assert.False(await api.DeleteAssessmentAsync(created.Id, false));
				await Assert.ThrowsAsync<AssessmentApiException>(() => api.CreateAssessmentAsync(new CreateAssessmentModel { StorageMediaId = "unknown" }));
			}
		}

		[Fact]
		public void KeyItemReadsItsAssociationDate()
		{
			// The JSON uses camelCase names, and the license type is given as enum text.
			var item = Newtonsoft.Json.JsonConvert.DeserializeObject<KeyItem>("{\"product\":\"p\",\"associationDate\":\"2024-05-06T00:00:00Z\",\"licenseType\":\"SingleUser\"}");

			// Only the date part of the parsed association date is compared.
			Assert.Equal(new DateTime(2024, 5, 6), item.AssocationDate.Date);
			Assert.Equal(LicenseType.SingleUser, item.LicenseType);
		}

		[Fact]
		public void CreateAssetRequestWritesAndReadsMonthDayYearDatesWhateverTheCulture()
		{
			// The current culture is saved so the finally block can put it back for later tests on
			// this thread.
			var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// German culture writes and reads dates as day.month.year, so month/day/year results
			// below show the request ignores the thread culture.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				// StartDate is set as a DateTime and End as text, so the check below covers
				// conversion in both directions.
				var request = new ObsaDex.CloudServices.Api.Models.AssetService.CreateAssetRequest { StartDate = new DateTime(2026, 3, 1), End = "03/31/2026" };
				// The Start text has a two-digit month, a two-digit day and a four-digit year,
				// separated by slashes.
				Assert.Equal("03/01/2026", request.Start);
				Assert.Equal(new DateTime(2026, 3, 31), request.EndDate);
			}
			finally
			{
				// Restoring the culture keeps the German setting from leaking into other tests
				// that run on this thread.
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		/// <summary>A stream that gives at most three bytes a read, as network and buffered streams may.</summary>
		private sealed class Trickle : IReadOnlyStreamWrap
		{
			/// <summary>
			/// The whole byte array sits in a memory stream wrapper; Trickle only limits how much
			/// each read returns.
			/// </summary>
			private readonly MemoryStreamWrap _bytes;
			public Trickle(byte[] bytes) => _bytes = new MemoryStreamWrap(bytes);
			public long Length => _bytes.Length;
			/// <summary>
			/// Each read returns at most three bytes, so ten bytes come back as 3, 3, 3 and 1, and
			/// the caller must keep reading until it has the full chunk size.
			/// </summary>
			public int Read(byte[] buffer, int offset, int count) => _bytes.Read(buffer, offset, Math.Min(count, 3));
			/// <summary>
			/// Close and Dispose do nothing, leaving the inner stream untouched.
			/// </summary>
			public void Close() { }
			public void Dispose() { }
		}

		[Fact]
		public async Task ChunksAreUploadedWholeFromAStreamThatGivesAFewBytesARead()
		{
			using (var server = Server.Start())
			{
				var storage = new ObsaDexStorageApi(SignIn(server), server.BaseUrl);
				var files = server.Service<StandInServer.CloudServices>().Files;
				var bytes = System.Text.Encoding.ASCII.GetBytes("0123456789");
				var single = (await storage.NewUploadAsync(new NewUploadDetails("one.bin"))).FileId;
				// A single chunk of all ten bytes is sent through Trickle.
				await storage.UploadFileChunkAsync(single, 0, new Trickle(bytes), bytes.Length);
				var multiple = (await storage.NewUploadAsync(new NewUploadDetails("two.bin"))).FileId;
				// Two chunks of 6 and 4 bytes, each in its own Trickle, make up the same ten
				// bytes.
				await storage.UploadFileChunkMultipleAsync(multiple, new Dictionary<ChunkMetadata, IReadOnlyStreamWrap>
				{
					{ new ChunkMetadata { Index = 0, SizeInBytes = 6 }, new Trickle(bytes.Take(6).ToArray()) },
					{ new ChunkMetadata { Index = 1, SizeInBytes = 4 }, new Trickle(bytes.Skip(6).ToArray()) }
				});

				// The server's stored chunk 0 must equal all ten bytes, not just the first three
				// returned by one read.
				Assert.Equal(bytes, files[single].Chunks[0]);
				// Chunks 0 and 1 joined in index order must give back the ten original bytes.
				Assert.Equal(bytes, files[multiple].Chunks[0].Concat(files[multiple].Chunks[1]));
			}
		}

		[Fact]
		public async Task ExpectedChunksGoToTheCompleteCallOfTheStorageApiThatTheFactoryBinds()
		{
			// The server only issues the token; the complete call itself goes to Capture, which
			// answers 201 with an empty body.
			using (var server = Server.Start())
			using (var capture = new Capture(201, ""))
			{
				var provider = SignIn(server);
				// The factory gets Capture's address with an extra path, and the recorded URL
				// below shows that path is not kept.
				var storage = ApiFactory.GetObsaDexStorageApiWithThreading(provider, capture.Url + "any/path");
				// Chunk size 4 over 10 bytes gives chunks of 4, 4 and 2 at indexes 0, 1 and 2.
				await storage.CompleteAsync("file1", new ExpectedChunkCalculator(4).Calculate(10), ConflictHandlingMode.UseExpectedChunks);

				// Single requires exactly one request, so the complete call is sent once.
				var seen = capture.Requests.Single();
				Assert.Equal("POST /v6/files/file1/complete", seen.Method + " " + seen.RawUrl);
				// The Authorization header carries the bearer token from the same provider the
				// factory was given.
				Assert.Equal("Bearer " + (await provider.GetAccessTokenAsync()).AccessToken, seen.Headers["Authorization"]);
				// The body must start with the expected chunks as i and s pairs in index order;
				// StartsWith leaves the fields that follow unchecked.
				Assert.StartsWith("{\"expectedChunks\":[{\"i\":0,\"s\":4},{\"i\":1,\"s\":4},{\"i\":2,\"s\":2}],", seen.Body);
			}
		}
	}
}
