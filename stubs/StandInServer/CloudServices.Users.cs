// Stand-in for the vendor's user services that ObsaDex.CloudServices.Api calls: the instance information, the presentation
// service's users and groups (api/v1/user, api/v1/group; a user's videos are the shares the user made) and the
// profile service (api/v1/profiles: named profiles of key/value pairs per user; a known user's "default" profile
// holds the account's _email, _isActivated and displayName). There is one group, "stand-in-group", owned by
// user@example.com; members are kept by email address. Everything stays in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
	public class CloudGroup
	{
		public string Id { get; set; }
		public string Name { get; set; }
		/// <summary>Email address to role.</summary>
		public Dictionary<string, string> Members { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public List<string> Videos { get; } = new List<string>();
	}

	public partial class CloudServices
	{
		private readonly Dictionary<string, Dictionary<string, JObject>> _profiles = new Dictionary<string, Dictionary<string, JObject>>();

		public List<CloudGroup> Groups { get; } = new List<CloudGroup>
		{
			new CloudGroup { Id = "stand-in-group", Name = "Stand-in group", Members = { { "user@example.com", "owner" } } }
		};

		[Route("GET", "^/api/v1/instanceinformation$")]
		private void InstanceInformation(HttpListenerContext context, Match match) =>
			Server.Json(context, 200, new { InstanceDescription = "Stand-in cloud services on " + context.Request.Url.Authority, ClientId = _clients.Keys.First() });

		// Users and groups

		[Route("POST", "^/api/v1/user$")]
		private void ProvisionUser(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			var body = JObject.Parse(Server.BodyText(context));
			var id = (string)body["obsaDexId"];
			var user = id != null ? UserById(id) : Users.FirstOrDefault(u => string.Equals(u.Email, (string)body["emailAddress"], StringComparison.OrdinalIgnoreCase));
			if (user == null && id == null && ((string)body["emailAddress"] ?? "").Contains("@"))
			{
				user = AddUser((string)body["emailAddress"], null, (string)body["displayName"]);
				Server.Json(context, 201, new { obsaDexId = user.ObsaDexId });
				return;
			}

			Server.Json(context, user == null ? 404 : 200, new { obsaDexId = user?.ObsaDexId });
		}

		[Route("GET", "^/api/v1/user/profile$")]
		private void PresentProfile(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, "me");
			if (user != null) Server.Json(context, 200, new { user.ObsaDexId, EmailAddress = user.Email, user.DisplayName, UserCanCreate = true });
		}

		/// <summary>A shared video as the presentation service lists it; it is downloadable when its media carries the tag "downloadable".</summary>
		private object MediaDetails(CloudShare share)
		{
			Media.TryGetValue(share.FileId ?? "", out var media);
			Files.TryGetValue(share.FileId ?? "", out var file);
			return new
			{
				ObsaDexId = share.OwnerObsaDexId, MediaId = share.FileId, Id = share.Hash, share.Hash, share.Url, share.Privacy, Title = (string)media?["title"] ?? share.Title,
				Description = (string)media?["description"], IsDownloadable = IsDownloadable(share), IsReady = file?.IsComplete ?? false, SizeInBytes = file?.Content?.Length ?? 0,
				PosterId = (string)media?["posterFileId"], SpriteId = (string)media?["spritesFileId"], XmpId = (string)media?["xmpFileId"]
			};
		}

		private bool IsDownloadable(CloudShare share) =>
			Media.TryGetValue(share.FileId ?? "", out var media) && (media["tags"] as JArray)?.Any(t => (string)t == "downloadable") == true;

		/// <summary>take, from (the id after which to go on) and matchTags (downloadable or notdownloadable) of a listing.</summary>
		private static IEnumerable<T> Listing<T>(HttpListenerContext context, IEnumerable<T> items, Func<T, string> id, Func<T, bool> downloadable = null)
		{
			var query = context.Request.QueryString;
			var list = items.Where(i => downloadable == null || query["matchTags"] == null || downloadable(i) == (query["matchTags"] == "downloadable")).ToList();
			var from = query["from"] == null ? 0 : list.FindIndex(i => id(i) == query["from"]) + 1;
			return list.Skip(from).Take(int.TryParse(query["take"], out var take) ? take : list.Count);
		}

		[Route("GET", "^/api/v1/user/(?<id>[^/]+)/ownedvideos$")]
		private void OwnedVideos(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, match.Groups["id"].Value);
			if (user == null) return;
			Server.Json(context, 200, Listing(context, Shares.Values.Where(s => s.OwnerObsaDexId == user.ObsaDexId), s => s.Hash, IsDownloadable).Select(MediaDetails));
		}

		[Route("GET", "^/api/v1/user/(?<id>[^/]+)/groups$")]
		private void UserGroups(HttpListenerContext context, Match match)
		{
			var user = PathUser(context, match.Groups["id"].Value);
			if (user == null) return;
			Server.Json(context, 200, Listing(context, Groups.Where(g => g.Members.ContainsKey(user.Email)), g => g.Id)
				.Select(g => new { g.Id, g.Name, Members = g.Members.Keys, g.Videos }));
		}

		private CloudGroup GroupOf(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return null;
			var group = Groups.FirstOrDefault(g => g.Id == match.Groups["group"].Value);
			if (group == null) Server.Json(context, 404, new { message = "no group " + match.Groups["group"].Value });
			return group;
		}

		[Route("GET", "^/api/v1/group/(?<group>[^/]+)/members$")]
		private void GroupMembers(HttpListenerContext context, Match match)
		{
			var group = GroupOf(context, match);
			if (group == null) return;
			Server.Json(context, 200, group.Members.Select(m => new
			{
				Id = m.Key, ObsaDexId = Users.FirstOrDefault(u => string.Equals(u.Email, m.Key, StringComparison.OrdinalIgnoreCase))?.ObsaDexId, EmailAddress = m.Key, Role = m.Value
			}));
		}

		/// <summary>Adds a member by email address with a role; 409 when the address is a member already.</summary>
		[Route("POST", "^/api/v1/group/(?<group>[^/]+)/members$")]
		private void AddGroupMember(HttpListenerContext context, Match match)
		{
			var group = GroupOf(context, match);
			if (group == null) return;
			var body = JObject.Parse(Server.BodyText(context));
			var email = (string)body["member"];
			if (group.Members.ContainsKey(email))
			{
				Server.Json(context, 409, new { message = email + " is a member already" });
				return;
			}

			group.Members[email] = (string)body["Role"] ?? "member";
			Server.Text(context, 200, "");
		}

		[Route("GET", "^/api/v1/group/(?<group>[^/]+)/media$")]
		private void GroupMedia(HttpListenerContext context, Match match)
		{
			var group = GroupOf(context, match);
			if (group == null) return;
			var shares = group.Videos.Where(Shares.ContainsKey).Select(h => Shares[h]);
			Server.Json(context, 200, Listing(context, shares, s => s.Hash, IsDownloadable).Select(MediaDetails));
		}

		/// <summary>Adds (POST) or removes (DELETE) a shared video by its hash; 422 when no share has that hash.</summary>
		[Route("POST", "^/api/v1/group/(?<group>[^/]+)/videos$")]
		[Route("DELETE", "^/api/v1/group/(?<group>[^/]+)/videos$")]
		private void GroupVideo(HttpListenerContext context, Match match)
		{
			var group = GroupOf(context, match);
			if (group == null) return;
			var hash = (string)JObject.Parse(Server.BodyText(context))["hash"];
			if (hash == null || !Shares.ContainsKey(hash))
			{
				Server.Json(context, 422, new { message = "no media " + hash });
				return;
			}

			group.Videos.Remove(hash);
			if (context.Request.HttpMethod == "POST") group.Videos.Add(hash);
			Server.Text(context, context.Request.HttpMethod == "POST" ? 200 : 204, "");
		}

		// Profiles

		/// <summary>A user's profiles; a known user's "default" profile starts with the account's private keys.</summary>
		private Dictionary<string, JObject> ProfilesOf(string obsaDexId)
		{
			if (!_profiles.TryGetValue(obsaDexId, out var profiles))
			{
				_profiles[obsaDexId] = profiles = new Dictionary<string, JObject>();
				var user = UserById(obsaDexId);
				if (user != null) profiles["default"] = new JObject { ["_email"] = user.Email, ["_isActivated"] = "true", ["displayName"] = user.DisplayName };
			}

			return profiles;
		}

		private string ProfileOwner(HttpListenerContext context, Match match)
		{
			var id = match.Groups["id"].Value;
			return Authorized(context, out var token) ? (id == "me" ? token.User?.ObsaDexId ?? "" : id) : null;
		}

		[Route("POST", "^/api/v1/profiles/(?<id>[^/]+)/(?<name>[^/]+)$")]
		private void CreateProfile(HttpListenerContext context, Match match)
		{
			var owner = ProfileOwner(context, match);
			if (owner == null) return;
			var profiles = ProfilesOf(owner);
			var name = match.Groups["name"].Value;
			if (profiles.ContainsKey(name))
			{
				Server.Json(context, 409, new { message = "profile " + name + " already exists" });
				return;
			}

			profiles[name] = JObject.Parse(Server.BodyText(context));
			Server.Text(context, 201, "");
		}

		[Route("GET", "^/api/v1/profiles/(?<id>[^/]+)/(?<name>[^/]+)$")]
		private void GetProfile(HttpListenerContext context, Match match)
		{
			var owner = ProfileOwner(context, match);
			if (owner == null) return;
			if (!ProfilesOf(owner).TryGetValue(match.Groups["name"].Value, out var profile))
			{
				Server.Json(context, 404, new { message = "no profile " + match.Groups["name"].Value });
				return;
			}

			var answer = (JObject)profile.DeepClone();
			if (match.Groups["id"].Value == "me") answer["obsaDexId"] = owner;
			Server.Text(context, 200, answer.ToString(), "application/json");
		}

		/// <summary>Sets the keys it is sent: 200 when the profile existed, 204 when this made it.</summary>
		[Route("PATCH", "^/api/v1/profiles/(?<id>[^/]+)/(?<name>[^/]+)$")]
		private void PatchProfile(HttpListenerContext context, Match match)
		{
			var owner = ProfileOwner(context, match);
			if (owner == null) return;
			var profiles = ProfilesOf(owner);
			var name = match.Groups["name"].Value;
			var existed = profiles.TryGetValue(name, out var profile);
			if (!existed) profiles[name] = profile = new JObject();
			profile.Merge(JObject.Parse(Server.BodyText(context)), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
			Server.Text(context, existed ? 200 : 204, "");
		}

		[Route("DELETE", "^/api/v1/profiles/(?<id>[^/]+)/(?<name>[^/]+)$")]
		private void DeleteProfile(HttpListenerContext context, Match match)
		{
			var owner = ProfileOwner(context, match);
			if (owner == null) return;
			Server.Text(context, ProfilesOf(owner).Remove(match.Groups["name"].Value) ? 204 : 404, "");
		}

		/// <summary>One user's profiles as the query answers give them: {obsaDexId, key: [{profile, value}]}, null when none is left after the filters.</summary>
		private JObject ProfilePackage(string obsaDexId, string profileNames, string keys)
		{
			var names = (profileNames ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			var wanted = (keys ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			var package = new JObject { ["obsaDexId"] = obsaDexId };
			foreach (var profile in ProfilesOf(obsaDexId).Where(p => names.Length == 0 || names.Contains(p.Key)))
			{
				foreach (var entry in profile.Value.Properties().Where(e => wanted.Length == 0 || wanted.Contains(e.Name)))
				{
					if (package[entry.Name] == null) package[entry.Name] = new JArray();
					((JArray)package[entry.Name]).Add(new JObject { ["profile"] = profile.Key, ["value"] = entry.Value });
				}
			}

			return package.Count > 1 ? package : null;
		}

		[Route("GET", "^/api/v1/profiles/(?<id>[^/]+)$")]
		private void QueryProfiles(HttpListenerContext context, Match match)
		{
			var owner = ProfileOwner(context, match);
			if (owner == null) return;
			var package = ProfilePackage(owner, context.Request.QueryString["profiles"], context.Request.QueryString["keys"]);
			if (package == null)
			{
				Server.Json(context, 404, new { message = "no profiles" });
				return;
			}

			Server.Text(context, 200, new JArray(package).ToString(), "application/json");
		}

		/// <summary>Profiles of many users, by ids or by email addresses: 206 when some of them have none.</summary>
		[Route("POST", "^/api/v1/profiles$")]
		private void QueryManyProfiles(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			var body = JObject.Parse(Server.BodyText(context));
			var ids = ((string)body["obsaDexIds"])?.Split(',')
				?? ((string)body["emailAddresses"] ?? "").Split(',').Select(e => Users.FirstOrDefault(u => string.Equals(u.Email, e, StringComparison.OrdinalIgnoreCase))?.ObsaDexId ?? "").ToArray();
			var packages = ids.Select(id => ProfilePackage(id, (string)body["profiles"], (string)body["keys"])).ToList();
			Server.Text(context, packages.Contains(null) ? 206 : 200, new JArray(packages.Where(p => p != null)).ToString(), "application/json");
		}
	}
}
