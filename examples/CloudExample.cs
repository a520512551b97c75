/*
 * A console driver for the cloud services library. Run takes a base URL and a command name, looks
 * the name up in a case-insensitive table of async handlers, runs the handler to completion and
 * turns the outcome into an exit code. Client handlers build the higher-level clients
 * (presentation, storage, project, asset, account), and API handlers build the lower-level API
 * objects and print results as JSON. Most handlers sign in through a password-grant token provider
 * made from their first two arguments and the client id and secret read once from the environment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using Newtonsoft.Json;
using ObsaDex.CloudServices.Api;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Activation;
using ObsaDex.CloudServices.Api.Apis.Assessment;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.Apis.Profile;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.Apis.WebAssembly;
using ObsaDex.CloudServices.Api.Clients.Account;
using ObsaDex.CloudServices.Api.Clients.AssetService;
using ObsaDex.CloudServices.Api.Clients.Presentation;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Clients.WebAssembly;
using ObsaDex.CloudServices.Api.Models.AssetService;
using ObsaDex.CloudServices.Api.OAuth;

namespace Examples
{
	/// <summary>
	/// The ObsaDex.CloudServices.Api example: <c>cloud &lt;baseUrl&gt; &lt;command&gt; [args]</c> runs one client or API job of
	/// ObsaDex.CloudServices.Api against the service at baseUrl (the stand-in server) and prints what came back.
	/// </summary>
	public static class CloudExample
	{
		/// <summary>
		/// Each entry maps a command name to a handler that receives the trimmed base URL and the
		/// arguments after the command. Because of the OrdinalIgnoreCase comparer, "Profile" and
		/// "PROFILE" both select ClientProfile. The sub-operation switches inside the handlers are
		/// case-sensitive, though.
		/// </summary>
		private static readonly Dictionary<string, Func<string, string[], Task>> Commands =
			new Dictionary<string, Func<string, string[], Task>>(StringComparer.OrdinalIgnoreCase)
			{
				// client jobs
				{ "profile", ClientProfile },
				{ "regtoken", ClientRegistrationToken },
				{ "publish", ClientPublish },
				{ "publish-ids", ClientPublishExisting },
				{ "presentation", ClientPresentation },
				{ "unpublish", ClientUnpublish },
				{ "entitlements", ClientEntitlements },
				{ "upload", ClientUpload },
				{ "storage", ClientStorage },
				{ "project", ClientProject },
				{ "asset", ClientAsset },
				{ "account", ClientAccount },
				// API jobs
				{ "instance", ApiInstance },
				{ "user", ApiUser },
				{ "group", ApiGroup },
				{ "share", ApiShare },
				{ "profiles", ApiProfiles },
				{ "metadata", ApiMetadata },
				{ "thumbnail", ApiThumbnail },
				{ "library", ApiLibrary },
				{ "captures", ApiCaptures },
				{ "keys", ApiKeys },
				{ "assessment", ApiAssessment },
				{ "chunks", ApiChunks },
			};

		public static int Run(string[] args)
		{
			// The length check short-circuits, so args[1] is read only when it exists. The usage
			// line lists the table's keys in sorted order.
			if (args.Length < 2 || !Commands.TryGetValue(args[1], out var command))
			{
				Console.WriteLine("usage: cloud <baseUrl> <command> [args]; commands: " + string.Join(", ", Commands.Keys.OrderBy(k => k)));
				return 2;
			}
			try
			{
				// TrimEnd removes every trailing slash, so handlers can append "/callback" or "/"
				// without doubling it. GetAwaiter().GetResult() blocks until the handler finishes
				// and rethrows its exception directly rather than wrapped in an
				// AggregateException.
				command(args[0].TrimEnd('/'), args.Skip(2).ToArray()).GetAwaiter().GetResult();
				return 0;
			}
			catch (Exception e)
			{
				// The catch also covers IndexOutOfRangeException from too few arguments and the
				// ArgumentException that each handler throws for an unknown operation, so these
				// end as "failed" and exit code 1.
				Console.WriteLine("failed: " + e.GetType().Name + ": " + e.Message);
				return 1;
			}
		}

		// client job commands
		// The client app's id and secret: the stand-in's demo client unless CLOUD_CLIENT_ID/CLOUD_CLIENT_SECRET say otherwise.
		private static readonly string CloudClientId = Environment.GetEnvironmentVariable("CLOUD_CLIENT_ID") ?? "stand-in-client";
		/// <summary>
		/// Both values are read once, during type initialization, so changes to the environment
		/// made after the class is first used are not seen.
		/// </summary>
		private static readonly string CloudClientSecret = Environment.GetEnvironmentVariable("CLOUD_CLIENT_SECRET") ?? "stand-in-secret";

		/// <summary>
		/// Returns null when the argument is absent or is the literal "-". A "-" therefore skips an
		/// optional positional argument while later ones still count: for ["a","b","-","5"], index
		/// 2 gives null and index 3 gives "5".
		/// </summary>
		private static string ClientArg(string[] args, int index) => args.Length > index && args[index] != "-" ? args[index] : null;

		/// <summary>
		/// args[0] is the email and args[1] is the password, so every caller needs at least two
		/// arguments. The token request uses the base URL as the authority, url + "/callback" as
		/// the redirect and the default STS scope.
		/// </summary>
		private static IOauth2AccessTokenProvider ClientUserTokens(string url, string[] args) =>
			new ResourceOwnerPasswordCredentialAccessTokenProvider(new AccessTokenRequestConfig(CloudClientId, CloudClientSecret, url, new Uri(url + "/callback"), new[] { ApiScopes.StsDefaultScope }), args[0], args[1]);

		/// <summary>A presentation client signed in as <c>&lt;email&gt; &lt;password&gt;</c>, or as <c>&lt;obsaDexId&gt;</c> alone.</summary>
		private static PresentationClient ClientSignedIn(string url, string[] args)
		{
			// Built with the same client id, secret, callback and scope as the other clients; only
			// the user sign-in below differs.
			var client = new PresentationClient(new PresentationConfig(url, url, CloudClientId, CloudClientSecret, new Uri(url + "/callback"), url, ApiScopes.StsDefaultScope));
			// Two or more arguments select the email/password form, and exactly one selects
			// sign-in by id alone. Every caller except ClientProfile passes extra arguments, so
			// they always take the email/password form.
			if (args.Length > 1) client.ConfigureUser(args[0], args[1]);
			else client.ConfigureUser(args[0]);
			return client;
		}

		/// <summary>
		/// The overload is chosen by the static type of the argument. Null members interpolate as
		/// empty text, so missing ids show up as "file=" and similar.
		/// </summary>
		private static void ClientPrint(PresentationUpload upload) =>
			Console.WriteLine($"hash={upload.ShareHash} url={upload.FileUri} title={upload.Title} privacy={upload.Privacy} file={upload.FileId} poster={upload.PosterId} sprites={upload.SpriteId} xmp={upload.XmpId}");

		private static void ClientPrint(ObsaDexFile file) => Console.WriteLine($"id={file.Id} url={file.ContentUrl}");

		/// <summary>
		/// modified uses the round-trip "o" format. The object-typed file data is serialized back
		/// to JSON so its structure shows on one line.
		/// </summary>
		private static void ClientPrint(IFetchedProject p) =>
			Console.WriteLine($"id={p.ProjectId} name={p.ProjectName} owner={p.ProjectOwner} file={p.ProjectFileId} state={p.PublishState} server={p.ServerUrl} output={p.OutputId} modified={p.DateModified:o} data={JsonConvert.SerializeObject(p.ProjectFileData)}");

		/// <summary>
		/// Start and end dates are printed without their time part.
		/// </summary>
		private static void ClientPrint(Asset a) => Console.WriteLine($"key={a.AssetKey} collection={a.CollectionName} name={a.Name} start={a.StartDate:yyyy-MM-dd} end={a.EndDate:yyyy-MM-dd} content={a.Content}");

		/// <summary>profile &lt;email&gt; &lt;password&gt; | profile &lt;obsaDexId&gt;: signs in and prints the user's presentation profile.</summary>
		private static async Task ClientProfile(string url, string[] args)
		{
			var profile = await ClientSignedIn(url, args).ValidateUserAndGetProfileAsync();
			Console.WriteLine($"obsaDexId={profile.ObsaDexId} email={profile.EmailAddress} displayName={profile.DisplayName} canCreate={profile.UserCanCreate}");
		}

		/// <summary>regtoken &lt;email&gt; &lt;password&gt; [validForHours|-] [maxUses]</summary>
		private static async Task ClientRegistrationToken(string url, string[] args)
		{
			var client = ClientSignedIn(url, args);
			// Hours are parsed with the invariant culture, so "1.5" means 90 minutes in any
			// locale, while maxUses is parsed with the current culture. With args [e, p, "-",
			// "3"], hours is null and uses is 3.
			var hours = ClientArg(args, 2) == null ? (TimeSpan?)null : TimeSpan.FromHours(double.Parse(args[2], CultureInfo.InvariantCulture));
			var uses = ClientArg(args, 3) == null ? (uint?)null : uint.Parse(args[3]);
			// Picks one of four overloads so that only the values actually given are passed. In
			// the example above, the call is GetRegistrationTokenAsync(3u). The conditional yields
			// a single task, which is awaited once.
			var token = await (hours.HasValue
				? uses.HasValue ? client.GetRegistrationTokenAsync(hours.Value, uses.Value) : client.GetRegistrationTokenAsync(hours.Value)
				: uses.HasValue ? client.GetRegistrationTokenAsync(uses.Value) : client.GetRegistrationTokenAsync());
			Console.WriteLine($"token={token.Token} url={token.ConsumptionUrl} maxUses={token.MaxUses} expires={token.ExpirationDate:o}");
		}

		/// <summary>publish &lt;email&gt; &lt;password&gt; &lt;title&gt; &lt;description&gt; &lt;privacy|-&gt; &lt;media&gt; [poster|-] [sprites|-] [xmp|-]</summary>
		private static async Task ClientPublish(string url, string[] args)
		{
			var client = ClientSignedIn(url, args);
			// A "-" or missing privacy (args[4]) selects default-privacy creation; otherwise the
			// privacy text goes to CreatePresentationAsync. args[2] is the title in both cases.
			var upload = await (ClientArg(args, 4) == null ? client.CreatePresentationDefaultPrivacyAsync(args[2]) : client.CreatePresentationAsync(args[2], args[4]));
			// The description is set on the returned upload after creation and before
			// CompleteAsync; a "-" leaves it null.
			upload.Description = ClientArg(args, 3);
			// args[5], the media path, is required. Poster, sprites and xmp are optional and
			// become null when missing or "-". The last argument is always null.
			await upload.CompleteAsync(args[5], ClientArg(args, 6), ClientArg(args, 7), ClientArg(args, 8), null);
			ClientPrint(upload);
		}

		/// <summary>publish-ids &lt;email&gt; &lt;password&gt; &lt;title&gt; &lt;mediaFileId&gt; [posterId|-] [spritesId|-] [xmpId|-]: publishes stored files.</summary>
		private static async Task ClientPublishExisting(string url, string[] args)
		{
			// Unlike publish, this command always uses default privacy and takes no description.
			var upload = await ClientSignedIn(url, args).CreatePresentationDefaultPrivacyAsync(args[2]);
			// args[3] is the id of an already stored media file, and the optional ids after it
			// follow the "-" rule.
			await upload.CompleteWithExistingFileIdsAsync(args[3], ClientArg(args, 4), ClientArg(args, 5), ClientArg(args, 6));
			ClientPrint(upload);
		}

		/// <summary>presentation &lt;email&gt; &lt;password&gt; &lt;hash&gt;</summary>
		private static async Task ClientPresentation(string url, string[] args) => ClientPrint(await ClientSignedIn(url, args).GetPresentationAsync(args[2]));

		/// <summary>unpublish &lt;email&gt; &lt;password&gt; &lt;hash&gt;</summary>
		private static async Task ClientUnpublish(string url, string[] args)
		{
			await ClientSignedIn(url, args).DeletePresentationAsync(args[2]);
			Console.WriteLine("deleted " + args[2]);
		}

		/// <summary>entitlements &lt;email&gt; &lt;password&gt; &lt;name&gt;...: through a token provider of the caller's own.</summary>
		private static async Task ClientEntitlements(string url, string[] args)
		{
			// Same configuration as ClientSignedIn, but instead of ConfigureUser the client is
			// given a caller-built token provider. Every argument after the password is an
			// entitlement name, and giving none sends an empty array.
			var client = new PresentationClient(new PresentationConfig(url, url, CloudClientId, CloudClientSecret, new Uri(url + "/callback"), url, ApiScopes.StsDefaultScope));
			client.ConfigureAccessTokenProvider(ClientUserTokens(url, args));
			foreach (var entitlement in await client.GetEntitlementsAsync(args.Skip(2).ToArray())) Console.WriteLine(entitlement.Key + "=" + entitlement.Value);
		}

		/// <summary>upload &lt;email&gt; &lt;password&gt; &lt;path&gt; [&lt;parentFileId&gt; &lt;supportingFileType&gt;]: chunked upload with its progress.</summary>
		private static async Task ClientUpload(string url, string[] args)
		{
			// The storage client is created from the factory for this URL and authenticates
			// through the user's password-grant tokens.
			var storage = new StorageClientFactory(url).Create(ClientUserTokens(url, args));
			// The handlers are attached before the upload call, so events raised while it runs are
			// printed.
			storage.UploadProgressChanged += (s, e) => Console.WriteLine($"progress {e.BytesSent}/{e.TotalBytes}");
			storage.UploadCompleted += (s, e) => Console.WriteLine("completed " + e.FileName);
			// More than four arguments selects a supporting-file upload with a parent id and type.
			// Exactly four arguments (a parent id without a type) falls back to a plain upload of
			// the path.
			ClientPrint(await (args.Length > 4 ? storage.UploadSupportingFileAsync(args[2], args[3], args[4]) : storage.UploadAsync(args[2])));
		}

		/// <summary>storage &lt;email&gt; &lt;password&gt; uri|complete|copy|delete &lt;fileId&gt; | fromurl &lt;url&gt; [name] | fromdest &lt;destinationId&gt; &lt;publishId&gt; | owner &lt;fileId&gt; &lt;obsaDexId&gt;</summary>
		private static async Task ClientStorage(string url, string[] args)
		{
			var storage = new StorageClientFactory(url).Create(ClientUserTokens(url, args));
			// args[2] names the operation, and most operations then read args[3] as a file id.
			switch (args[2])
			{
				case "uri": Console.WriteLine(await storage.GetContentUriAsync(args[3])); break;
				case "complete": Console.WriteLine("complete=" + await storage.IsFileCompleteAsync(args[3])); break;
				case "copy": ClientPrint(await storage.CopyFileAsync(args[3])); break;
				// The name defaults to "" when missing or "-", and the third argument is always
				// "".
				case "fromurl": ClientPrint(await storage.CreateFileFromUrlAsync(args[3], ClientArg(args, 4) ?? "", "")); break;
				case "fromdest": ClientPrint(await storage.CreateFileFromDestinationAndPublishIdAsync(args[3], args[4])); break;
				case "owner":
					// Prints the returned metadata rather than fetching the file again.
					var metadata = await storage.ChangeFileOwnerAsync(args[3], args[4]);
					Console.WriteLine($"id={metadata.FileId} owner={metadata.OwnerObsaDexId} complete={metadata.IsComplete}");
					break;
				case "delete":
					await storage.DeleteFileAsync(args[3]);
					Console.WriteLine("deleted " + args[3]);
					break;
				// Run catches this exception and reports it as a failure with exit code 1.
				default: throw new ArgumentException("storage operations: uri, complete, copy, fromurl, fromdest, owner, delete");
			}
		}

		/// <summary>
		/// project &lt;email&gt; &lt;password&gt; new &lt;name&gt; &lt;json&gt; | fetch|delete &lt;id&gt; | update|force &lt;id&gt; &lt;name&gt; [json] | title &lt;id&gt; &lt;title&gt;
		/// | duplicate &lt;id&gt; &lt;transferServerUrl&gt; | query &lt;odata&gt;
		/// </summary>
		private static async Task ClientProject(string url, string[] args)
		{
			// Projects are reached through a WebAssemblyApi that uses the user's tokens. Its
			// ApiConfig gets the URL without the trailing slash that ApiConfigOf would add.
			var factory = new ProjectFactory(new WebAssemblyApi(ClientUserTokens(url, args), new ApiConfig(url)));
			switch (args[2])
			{
				case "new":
					var project = factory.New();
					// FromJSONString takes the JSON (args[4]) first and the name (args[3]) second,
					// the reverse of their order on the command line.
					project.ProjectCreationParameters = ExistingProjectProjectCreationRequest.FromJSONString(args[4], args[3]);
					ClientPrint(await project.CreateAsync());
					break;
				case "fetch": ClientPrint(await factory.Existing(args[3]).FetchAsync()); break;
				case "update":
					// Fetches the current copy before changing the name and, optionally, the data.
					// It then updates with RejectIfChanged and prints a fresh fetch through a new
					// handle.
					var fetched = await factory.Existing(args[3]).FetchAsync();
					fetched.ProjectName = args[4];
					if (ClientArg(args, 5) != null) fetched.ProjectFileData = JsonConvert.DeserializeObject(args[5]);
					await fetched.UpdateAsync(ETagOption.RejectIfChanged);
					ClientPrint(await factory.Existing(args[3]).FetchAsync());
					break;
				// Unlike update, this case sets the fields on a handle that was never fetched and
				// calls ForceUpdateAsync. Without a JSON argument, the data is left as the handle
				// has it.
				case "force":
					var existing = factory.Existing(args[3]);
					existing.ProjectName = args[4];
					if (ClientArg(args, 5) != null) existing.ProjectFileData = JsonConvert.DeserializeObject(args[5]);
					await existing.ForceUpdateAsync();
					ClientPrint(await factory.Existing(args[3]).FetchAsync());
					break;
				case "title":
					var titled = factory.Existing(args[3]);
					await titled.SetTitleAsync(args[4]);
					// Prints the same handle after SetTitleAsync without fetching again, so the
					// output shows the object's local state.
					ClientPrint((IFetchedProject)titled);
					break;
				case "delete":
					await factory.Existing(args[3]).DeleteAsync();
					Console.WriteLine("deleted " + args[3]);
					break;
				// Fetches the source project, makes a duplicate aimed at the transfer server URL
				// and prints the project that CreateAsync returns.
				case "duplicate": ClientPrint(await (await factory.Existing(args[3]).FetchAsync()).Duplicate(args[4]).CreateAsync()); break;
				case "query":
					// args[3] is passed through as an OData query string, and each result is
					// printed through the IFetchedProject overload.
					foreach (var found in await factory.QueryAsync(args[3])) ClientPrint((IFetchedProject)found);
					break;
				default: throw new ArgumentException("project operations: new, fetch, update, force, title, delete, duplicate, query");
			}
		}

		/// <summary>
		/// asset collections | get &lt;collection&gt; &lt;key&gt; | list &lt;collection&gt; [filter] (unauthenticated), and signed in as the client app:
		/// newcollection &lt;name&gt; &lt;title&gt; &lt;description&gt; | deletecollection &lt;name&gt; | new &lt;collection&gt; &lt;name&gt; &lt;start&gt; &lt;end&gt; &lt;content&gt; | delete &lt;collection&gt; &lt;key&gt;
		/// </summary>
		private static async Task ClientAsset(string url, string[] args)
		{
			// This command takes no email or password: args[0] is the operation. Only the exact
			// lowercase names collections, get and list create a client without authentication.
			// Any other operation, including a mistyped one, signs in as the client app with the
			// asset-modify scope.
			var reading = new[] { "collections", "get", "list" }.Contains(args[0]);
			var assets = new AssetClient(new AssetConfig(url, CloudClientId, CloudClientSecret, new Uri(url + "/callback"), url, ApiScopes.AssetsModify), needsAuth: !reading);
			switch (args[0])
			{
				case "collections":
					foreach (var collection in await assets.GetAllCollectionsAsync()) Console.WriteLine($"{collection.Name}: {collection.Title} - {collection.Description}");
					break;
				case "get": ClientPrint(await assets.GetAssetAsync(args[1], args[2])); break;
				case "list":
					// The filter is optional and follows the "-" rule.
					foreach (var asset in await assets.GetAssetsInCollectionAsync(args[1], ClientArg(args, 2))) ClientPrint(asset);
					break;
				case "newcollection":
					await assets.CreateCollectionAsync(args[1], args[2], args[3]);
					Console.WriteLine("created " + args[1]);
					break;
				case "deletecollection":
					await assets.DeleteCollectionAsync(args[1]);
					Console.WriteLine("deleted " + args[1]);
					break;
				case "new":
					// Both dates are parsed with the invariant culture, so the same text gives the
					// same dates on any machine.
					ClientPrint(await assets.CreateAssetAsync(args[1], args[2], DateTime.Parse(args[3], CultureInfo.InvariantCulture), DateTime.Parse(args[4], CultureInfo.InvariantCulture), args[5]));
					break;
				case "delete":
					await assets.DeleteAssetAsync(args[1], args[2]);
					Console.WriteLine("deleted " + args[2]);
					break;
				default: throw new ArgumentException("asset operations: collections, get, list, newcollection, deletecollection, new, delete");
			}
		}

		/// <summary>account &lt;email&gt; &lt;password&gt; &lt;obsaDexId&gt;: the account of that user as its default profile gives it.</summary>
		private static async Task ClientAccount(string url, string[] args)
		{
			// AccountClient takes the token provider first and the base URL second. args[2] is the
			// id to look up, which need not belong to the signed-in user.
			var user = await new AccountClient(ClientUserTokens(url, args), url).GetUserForObsaDexIdAsync(args[2]);
			Console.WriteLine($"obsaDexId={user.ObsaDexId} email={user.EmailAddress} activated={user.IsActivated} displayName={user.DisplayName}");
		}

		// API job commands
		// Each takes <email> <password> first (except instance) and prints what came back as JSON.
		private static void ApiPrint(object value) => Console.WriteLine(JsonConvert.SerializeObject(value, new Newtonsoft.Json.Converters.StringEnumConverter()));

		private static ApiConfig ApiConfigOf(string url) => new ApiConfig(url + "/");

		/// <summary>
		/// A missing or "-" argument gives null, meaning no filter. "downloadable" gives true, and
		/// any other text, such as "notdownloadable", gives false.
		/// </summary>
		private static bool? ApiDownloadable(string[] args, int index) => ClientArg(args, index) == null ? (bool?)null : args[index] == "downloadable";

		/// <summary>
		/// Parsed with the invariant culture; a missing or "-" argument gives null.
		/// </summary>
		private static int? ApiNumber(string[] args, int index) => ClientArg(args, index) == null ? (int?)null : int.Parse(args[index], CultureInfo.InvariantCulture);

		/// <summary>
		/// A missing or "-" argument gives null, not an empty list. "a,b" gives ["a","b"], and
		/// "a,,b" keeps an empty middle entry.
		/// </summary>
		private static List<string> ApiList(string[] args, int index) => ClientArg(args, index)?.Split(',').ToList();

		/// <summary>instance: the server's description and client id, asked without a token.</summary>
		private static async Task ApiInstance(string url, string[] args) => ApiPrint(await new InstanceApi(ApiConfigOf(url)).GetServerInformationAsync());

		/// <summary>user &lt;email&gt; &lt;password&gt; provision &lt;newEmail&gt; [displayName] | profile | videos [obsaDexId|me|-] [take|-] [from|-] [downloadable|notdownloadable] | groups [obsaDexId|me]</summary>
		private static async Task ApiUser(string url, string[] args)
		{
			var api = new UserApi(ClientUserTokens(url, args), ApiConfigOf(url));
			switch (args[2])
			{
				// The display name is optional and follows the "-" rule.
				case "provision": ApiPrint(await api.EnsureUserIsProvisionedAsync(args[3], ClientArg(args, 4))); break;
				case "profile": ApiPrint(await api.GetProfileAsync()); break;
				// The request takes owner id, take, from and the downloadable filter in that
				// order, and "me" is passed through unchanged. Each video is reduced to four
				// fields before it is printed.
				case "videos": ApiPrint((await api.GetOwnedVideosAsync(new GetOwnedVideosRequest(ClientArg(args, 3), ApiNumber(args, 4), ClientArg(args, 5), ApiDownloadable(args, 6)))).Select(v => new { v.Hash, v.Title, v.IsDownloadable, v.Url })); break;
				case "groups": ApiPrint(await api.GetGroupsAsync(new GetUserGroupsRequest(ClientArg(args, 3)))); break;
				default: throw new ArgumentException("user operations: provision, profile, videos, groups");
			}
		}

		/// <summary>group &lt;email&gt; &lt;password&gt; &lt;groupId&gt; members | add-member &lt;email&gt; &lt;role&gt; | media [take|-] [from|-] [downloadable|notdownloadable] | add-video|remove-video &lt;hash&gt;</summary>
		private static async Task ApiGroup(string url, string[] args)
		{
			// Here args[2] is the group id and args[3] is the operation, one position later than
			// in the other API commands.
			var api = new GroupApi(ClientUserTokens(url, args), ApiConfigOf(url));
			switch (args[3])
			{
				case "members": ApiPrint(await api.GetGroupMembersAsync(args[2])); break;
				// The call takes the member's email (args[4]), the role (args[5]) and then the
				// group id.
				case "add-member": await api.AddMemberToGroupAsync(args[4], args[5], args[2]); break;
				case "media": ApiPrint((await api.GetMediaAsync(new GetGroupMediaRequest(args[2], ApiNumber(args, 4), ClientArg(args, 5), ApiDownloadable(args, 6)))).Select(v => new { v.Hash, v.Title, v.IsDownloadable })); break;
				case "add-video": await api.AddMediaToGroupAsync(args[4], args[2]); break;
				case "remove-video": await api.RemoveMediaFromGroupAsync(args[4], args[2]); break;
				default: throw new ArgumentException("group operations: members, add-member, media, add-video, remove-video");
			}
			// Printed after every successful operation, including those that already printed a
			// result. An unknown operation throws first, so this line is never reached for one.
			Console.WriteLine("done: group " + args[3]);
		}

		/// <summary>
		/// share &lt;email&gt; &lt;password&gt; create &lt;fileId&gt; &lt;title&gt; [privacy] | get|delete &lt;hash&gt; | privacy &lt;hash&gt; &lt;privacy&gt;
		/// | media &lt;fileId&gt; &lt;title&gt; &lt;description&gt; [tag,tag|-] [offset:x,y,w,h]...: posts the media details with thumbnails.
		/// </summary>
		private static async Task ApiShare(string url, string[] args)
		{
			// The same token provider serves both ShareApi and the MediaApi used by the media
			// operation.
			var tokens = ClientUserTokens(url, args);
			var api = new ShareApi(tokens, ApiConfigOf(url));
			switch (args[2])
			{
				case "create": ApiPrint(await api.CreateShareAsync(new CreateShareRequest { FileId = args[3], Title = args[4], Privacy = ClientArg(args, 5) })); break;
				case "get": ApiPrint(await api.GetShareAsync(args[3])); break;
				// Updates the privacy and then reads the share back, so the output shows its state
				// on the server.
				case "privacy": await api.UpdateShareAsync(args[3], new UpdateShareRequest { Privacy = args[4] }); ApiPrint(await api.GetShareAsync(args[3])); break;
				case "delete": await api.DeleteShareAsync(args[3]); Console.WriteLine("deleted " + args[3]); break;
				case "media":
					// Every argument from index 7 on is "offset:x,y,w,h". For example,
					// "5:0,0,320,180" gives offset 5 and rect [0,0,320,180]. The offset is parsed
					// with the invariant culture and the rect values with the current one.
					var thumbnails = args.Skip(7).Select(t => t.Split(':')).Select(t => new ThumbnailInfo { offset = int.Parse(t[0], CultureInfo.InvariantCulture), rect = t[1].Split(',').Select(int.Parse).ToList() }).ToList();
					// A missing or "-" tag argument gives null Tags. The three arguments before it
					// are required.
					await new MediaApi(tokens, ApiConfigOf(url)).PostMediaAsync(new MediaInfo { VideoId = args[3], Title = args[4], Description = args[5], Tags = ApiList(args, 6)?.ToArray(), Thumbnails = thumbnails });
					Console.WriteLine("media posted for " + args[3] + " with " + thumbnails.Count + " thumbnail(s)");
					break;
				default: throw new ArgumentException("share operations: create, get, privacy, delete, media");
			}
		}

		/// <summary>
		/// profiles &lt;email&gt; &lt;password&gt; create|patch &lt;obsaDexId|me&gt; &lt;name&gt; key=value... | get|delete &lt;obsaDexId|me&gt; &lt;name&gt;
		/// | list &lt;obsaDexId|me&gt; [profile,profile|-] [key,key] | ids|emails &lt;a,b&gt; [profile,profile|-] [key,key]
		/// </summary>
		private static async Task ApiProfiles(string url, string[] args)
		{
			// ProfileApi takes the base URL as a plain string, without a trailing slash.
			var api = new ProfileApi(ClientUserTokens(url, args), url);
			// A profile is built only for create and patch, from owner (args[3]), name (args[4])
			// and the key=value pairs after them. Each pair is split at the first '=' only, so
			// "a=b=c" gives key "a" and value "b=c". A pair without '=' or a repeated key throws,
			// and Run reports that as a failure.
			var profile = args[2] == "create" || args[2] == "patch" ? new UserProfile(args[3], args[4], args.Skip(5).Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(a => a[0], a => new ProfileItem(a[1]))) : null;
			switch (args[2])
			{
				// Creation and upsert both read the profile back afterwards, so the output shows
				// the stored version.
				case "create": await api.CreateProfileAsync(profile); ApiPrint(await api.GetProfileAsync(args[3], args[4])); break;
				case "patch": await api.UpsertProfileAsync(profile); ApiPrint(await api.GetProfileAsync(args[3], args[4])); break;
				case "get": ApiPrint(await api.GetProfileAsync(args[3], args[4])); break;
				case "delete": Console.WriteLine("deleted: " + await api.DeleteProfileAsync(args[3], args[4])); break;
				// The optional profile-name and key lists follow the ApiList rules, so missing or
				// "-" lists are passed as null.
				case "list": ApiPrint(await api.GetProfilesAsync(args[3], ApiList(args, 4), ApiList(args, 5))); break;
				case "ids": ApiPrint(await api.GetProfilesByObsaDexIdForMultipleUsersAsync(ApiList(args, 3), ApiList(args, 4), ApiList(args, 5))); break;
				case "emails": ApiPrint(await api.GetProfilesByEmailAddressForMultipleUsersAsync(ApiList(args, 3), ApiList(args, 4), ApiList(args, 5))); break;
				default: throw new ArgumentException("profiles operations: create, patch, get, delete, list, ids, emails");
			}
		}

		/// <summary>metadata &lt;email&gt; &lt;password&gt; get &lt;fileId&gt; | batch &lt;id,id&gt; | set &lt;fileId&gt; name=value... | xmp &lt;fileId&gt; &lt;xmpFileId&gt;</summary>
		private static async Task ApiMetadata(string url, string[] args)
		{
			// FileMetadataApi takes a Uri with the trailing slash added.
			var api = new FileMetadataApi(ClientUserTokens(url, args), new Uri(url + "/"));
			switch (args[2])
			{
				// get needs no call of its own: it falls through to the read of args[3] after the
				// switch.
				case "get": break;
				// batch prints the result for the comma-separated ids and returns early, skipping
				// the single-file read below.
				case "batch": ApiPrint(await api.GetAsync(ApiList(args, 3))); return;
				// Each name=value pair is split at the first '=' only, so values may themselves
				// contain '='.
				case "set": await api.SetAsync(args[3], args.Skip(4).Select(a => a.Split(new[] { '=' }, 2)).Select(a => new MetadataEntry { Name = a[0], Value = a[1] })); break;
				case "xmp": await api.UpdateFromXmpAsync(args[3], args[4]); break;
				default: throw new ArgumentException("metadata operations: get, batch, set, xmp");
			}
			// get, set and xmp all end here, so they print the file's metadata as it stands after
			// any change.
			ApiPrint(await api.GetAsync(args[3]));
		}

		/// <summary>thumbnail &lt;email&gt; &lt;password&gt; &lt;fileId&gt; &lt;fileName&gt; [folder] [offsetSeconds]: requests it, then polls until it is made.</summary>
		private static async Task ApiThumbnail(string url, string[] args)
		{
			// args[2] is the file id and args[3] is the file name. The folder follows the "-"
			// rule, and the time offset defaults to 0 when args[5] is absent.
			var thumbnail = await new ThumbnailApi(new Uri(url + "/"), new Uri(url + "/"), ClientUserTokens(url, args))
				.CreateThumbnailAsync(args[2], new ThumbnailRequestInfo(args[3]) { Folder = ClientArg(args, 4), TimeOffsetInSeconds = args.Length > 5 ? double.Parse(args[5], CultureInfo.InvariantCulture) : 0 });
			// polls counts the IsReadyAsync checks made in the loop, starting at 1 for the first
			// check.
			var polls = 1;
			// The readiness check runs before the count test. If the file is ready at the k-th
			// check, polls ends at k. If it never becomes ready, the loop stops after 100 checks
			// with 99 delays of 100 ms, roughly 9.9 seconds of waiting.
			for (; !await thumbnail.IsReadyAsync() && polls < 100; polls++) await Task.Delay(100);
			// Readiness is checked once more for the output, so the API is asked polls + 1 times
			// in total.
			Console.WriteLine($"{thumbnail.Url} ready={await thumbnail.IsReadyAsync()} after {polls} HEAD poll(s)");
		}

		/// <summary>
		/// library &lt;email&gt; &lt;password&gt; destinations [action,action|-] [type,type] | remove &lt;destinationId&gt; | publish &lt;destinationId&gt; &lt;fileId&gt; [folder]
		/// | publishes &lt;destinationId&gt; [folder|-] [startIndex|-] [take] | publish-detail &lt;destinationId&gt; &lt;publishId&gt; | job &lt;jobId&gt;
		/// </summary>
		private static async Task ApiLibrary(string url, string[] args)
		{
			// The try covers only the operation switch, so a credentials exception from any
			// operation is reported as output and Run still returns 0.
			var api = new LibraryApi(ClientUserTokens(url, args), ApiConfigOf(url));
			try
			{
				switch (args[2])
				{
					case "destinations":
						// Action and type names are parsed into their enums without regard to
						// case, and an unknown name throws ArgumentException. Missing lists become
						// empty sequences, not null.
						ApiPrint(await api.GetUserDestinationsAsync((ApiList(args, 3) ?? new List<string>()).Select(a => (DestinationAction)Enum.Parse(typeof(DestinationAction), a, true)),
							(ApiList(args, 4) ?? new List<string>()).Select(t => (DestinationType)Enum.Parse(typeof(DestinationType), t, true))));
						break;
					case "remove": Console.WriteLine("removed: " + await api.RemoveDestinationAsync(args[3])); break;
					// Sends a single publish request built from destination, file id and an
					// optional folder.
					case "publish": ApiPrint(await api.PutFileInDestinationAsync(new PutFileRequest(new List<PublishRequest> { new PublishRequest(args[3], args[4], ClientArg(args, 5)) }))); break;
					// Start index and take are nullable and left null when missing or "-".
					case "publishes": ApiPrint(await api.ListPublishesAsync(args[3], ClientArg(args, 4), new LibraryApiPaginationOption { StartIndex = ApiNumber(args, 5), Take = ApiNumber(args, 6) })); break;
					case "publish-detail": ApiPrint(await api.GetPublishAsync(args[3], args[4])); break;
					case "job": ApiPrint(await api.GetJobAsync(args[3])); break;
					default: throw new ArgumentException("library operations: destinations, remove, publish, publishes, publish-detail, job");
				}
			}
			catch (UpdateAuthCredentialsException e)
			{
				// The URI for updating the credentials is read from the exception's Data under the
				// key that LibraryApi exposes.
				Console.WriteLine("the destination asks to update its credentials at " + e.Data[LibraryApi.UpdateAuthenticationUriKey]);
			}
		}

		/// <summary>captures &lt;email&gt; &lt;password&gt; list [obsaDexId|me|-] [startIndex|-] [take] | get|delete &lt;publishId&gt; | publish &lt;destinationId&gt; &lt;fileId&gt;</summary>
		private static async Task ApiCaptures(string url, string[] args)
		{
			// Uses the same ApiConfigOf base as the other API commands.
			var api = new CapturesApi(ClientUserTokens(url, args), ApiConfigOf(url));
			switch (args[2])
			{
				case "list": ApiPrint(await api.ListCapturesAsync(ClientArg(args, 3), new CapturesApiPaginationOption { StartIndex = ApiNumber(args, 4), Take = ApiNumber(args, 5) })); break;
				case "get": ApiPrint(await api.GetCaptureDetailAsync(args[3])); break;
				// Wraps a single two-argument publish request; unlike library publish, this form
				// has no folder.
				case "publish": ApiPrint(await api.PublishCapturesAsync(new CapturePublishRequest { PublishRequests = new List<PublishRequest> { new PublishRequest(args[3], args[4]) } })); break;
				case "delete": Console.WriteLine("deleted: " + await api.DeleteCaptureAsync(args[3])); break;
				default: throw new ArgumentException("captures operations: list, get, publish, delete");
			}
		}

		/// <summary>keys &lt;email&gt; &lt;password&gt; add|delete|info &lt;key&gt; | list: the signed-in user's keys at the licence service.</summary>
		private static async Task ApiKeys(string url, string[] args)
		{
			// One token provider is shared by the key API and by the id lookup below.
			var tokens = ClientUserTokens(url, args);
			var api = new ActivationKeyApi(tokens, ApiConfigOf(url));
			// The access token is fetched before the switch so its user id can be used for every
			// key operation. As a result, even an unknown operation causes a token request first.
			var me = (await tokens.GetAccessTokenAsync()).ObsadexId;
			try
			{
				switch (args[2])
				{
					case "add": await api.AddKeyAsync(me, args[3]); Console.WriteLine("added " + args[3]); break;
					case "delete": await api.DeleteKeyAsync(me, args[3]); Console.WriteLine("deleted " + args[3]); break;
					case "info": ApiPrint(await api.GetKeyInfoAsync(me, args[3])); break;
					case "list": var keys = await api.GetKeysAsync(me); Console.WriteLine($"user {keys.ObsaDexId} holds {keys.Count} key(s)"); break;
					default: throw new ArgumentException("keys operations: add, delete, info, list");
				}
			}
			catch (UnacceptableKeyException e)
			{
				// A refused key is printed with its numeric status code and is not rethrown, so
				// Run returns 0.
				Console.WriteLine($"refused ({(int)e.StatusCode} {e.Message})");
			}
		}

		/// <summary>
		/// assessment &lt;email&gt; &lt;password&gt; create &lt;storedMediaId&gt; &lt;title&gt; | get|responses|analytics|csv|clear &lt;id&gt; | owner &lt;id&gt; &lt;obsaDexId&gt;
		/// | delete &lt;id&gt; keep|drop
		/// </summary>
		private static async Task ApiAssessment(string url, string[] args)
		{
			// AssessmentApi takes the base URL as a plain string.
			var api = new AssessmentApi(ClientUserTokens(url, args), url);
			switch (args[2])
			{
				case "create": ApiPrint(await api.CreateAssessmentAsync(new CreateAssessmentModel { StorageMediaId = args[3], Title = args[4] })); break;
				case "get": ApiPrint(await api.GetAssessmentAsync(args[3])); break;
				// Only the identifiers taken from the responses are printed, not the full response
				// objects.
				case "responses": ApiPrint((await api.GetAssessmentResponsesAsync(args[3])).GetIdentifiers()); break;
				case "analytics": ApiPrint(await api.GetAnalyticsReportAsync(args[3])); break;
				// A null CSV is shown as "(no responses)".
				case "csv": Console.WriteLine(await api.GetAssessmentDetailsCsv(args[3]) ?? "(no responses)"); break;
				case "owner": await api.TransferAssessmentOwnershipAsync(args[3], args[4]); ApiPrint(await api.GetAssessmentAsync(args[3])); break;
				case "clear": Console.WriteLine("cleared: " + await api.ClearAssessmentDataAsync(args[3])); break;
				// args[4] equal to "keep" passes true; any other text, including "drop", passes
				// false. A missing args[4] throws.
				case "delete": Console.WriteLine("deleted: " + await api.DeleteAssessmentAsync(args[3], args[4] == "keep")); break;
				default: throw new ArgumentException("assessment operations: create, get, responses, analytics, csv, owner, clear, delete");
			}
		}

		/// <summary>
		/// chunks &lt;email&gt; &lt;password&gt; &lt;path&gt; &lt;chunkSize&gt;: the chunk list of the file's size, then a chunked upload through the
		/// storage API that ApiFactory binds to the URL and the user's tokens, completed with that list.
		/// </summary>
		private static async Task ApiChunks(string url, string[] args)
		{
			// args[3] is the chunk size in bytes. The same value sets the calculator's chunk size
			// and each chunk's starting offset below.
			var size = int.Parse(args[3], CultureInfo.InvariantCulture);
			// The whole file is read into memory, and each chunk is sliced from that array.
			var bytes = System.IO.File.ReadAllBytes(args[2]);
			// The expected chunk list is computed from the file's length and printed before any
			// upload, and the same list is later passed to CompleteAsync.
			var chunks = new ExpectedChunkCalculator(size).Calculate(bytes.Length);
			ApiPrint(chunks);
			var storage = ApiFactory.GetObsaDexStorageApiWithThreading(ClientUserTokens(url, args), url);
			// Starts an upload that carries only the file's name and keeps the returned file id
			// for the chunk and complete calls.
			var id = (await storage.NewUploadAsync(new NewUploadDetails(System.IO.Path.GetFileName(args[2])))).FileId;
			foreach (var chunk in chunks)
			{
				// A chunk's bytes start at index × size. For example, with size 4, chunk 2 starts
				// at byte 8 and takes its own SizeInBytes bytes.
				var part = bytes.Skip((int)chunk.Index * size).Take(chunk.SizeInBytes).ToArray();
				// Each slice is wrapped in the library's memory stream wrapper and sent with its
				// index and length.
				await storage.UploadFileChunkAsync(id, chunk.Index, new ObsaDex.CloudServices.Api.SystemWrapper.MemoryStreamWrap(part), part.Length);
			}
			// Completion passes the same expected chunk list with UseExpectedChunks, then the
			// file's metadata is printed.
			await storage.CompleteAsync(id, chunks, ConflictHandlingMode.UseExpectedChunks);
			ApiPrint(await storage.GetFileMetadataAsync(id));
		}
	}
}
