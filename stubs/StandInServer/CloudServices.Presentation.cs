// Stand-in for the vendor's presentation service (api/v1 shares and media) that ObsaDex.CloudServices.Api's PresentationClient calls to
// publish a video: a share is made for a title (201), later pointed at the stored media file with its privacy
// (PATCH, 204), read and deleted; the media of a stored file carries its title, description and the ids of its
// poster, sprites and xmp files. A share's hash is new for each share and its URL is <server>/watch/<hash>.
// Everything stays in memory.
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
	public class CloudShare
	{
		public string Hash { get; set; }
		public string Url { get; set; }
		public string Title { get; set; }
		public string Privacy { get; set; }
		public string FileId { get; set; }
		public string OwnerObsaDexId { get; set; }
	}

	public partial class CloudServices
	{
		public const string DefaultPrivacy = "Private";

		internal Dictionary<string, CloudShare> Shares { get; } = new Dictionary<string, CloudShare>();
		/// <summary>The media posted for a stored file (by file id): title, description, posterFileId, spritesFileId, xmpFileId, ...</summary>
		internal Dictionary<string, JObject> Media { get; } = new Dictionary<string, JObject>();

		private void ShareAnswer(HttpListenerContext context, int status, CloudShare share) =>
			Server.Json(context, status, new { fileId = share.FileId, hash = share.Hash, url = share.Url, title = share.Title, privacy = share.Privacy });

		private CloudShare ShareOf(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return null;
			if (Shares.TryGetValue(match.Groups["hash"].Value, out var share)) return share;
			Server.Json(context, 404, new { message = "no share " + match.Groups["hash"].Value });
			return null;
		}

		/// <summary>Tells whether fileId names a stored file, answering 422 when it does not.</summary>
		private bool KnownFile(HttpListenerContext context, string fileId)
		{
			if (fileId == null || Files.ContainsKey(fileId)) return true;
			Server.Json(context, 422, new { message = "no stored file " + fileId });
			return false;
		}

		[Route("POST", "^/api/v1/shares$")]
		private void CreateShare(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out var token)) return;
			var body = JsonBody(context);
			if (string.IsNullOrWhiteSpace((string)body["title"]))
			{
				Server.Json(context, 422, new { message = "a share needs a title" });
				return;
			}

			if (!KnownFile(context, (string)body["fileId"])) return;

			var hash = NewId().Substring(0, 10);
			var share = new CloudShare
			{
				Hash = hash, Url = context.Request.Url.GetLeftPart(System.UriPartial.Authority) + "/watch/" + hash, Title = (string)body["title"],
				Privacy = (string)body["privacy"] ?? DefaultPrivacy, FileId = (string)body["fileId"], OwnerObsaDexId = token.User?.ObsaDexId
			};
			Shares[hash] = share;
			ShareAnswer(context, 201, share);
		}

		[Route("GET", "^/api/v1/shares/(?<hash>[^/]+)$")]
		private void GetShare(HttpListenerContext context, Match match)
		{
			var share = ShareOf(context, match);
			if (share != null) ShareAnswer(context, 200, share);
		}

		[Route("PATCH", "^/api/v1/shares/(?<hash>[^/]+)$")]
		private void UpdateShare(HttpListenerContext context, Match match)
		{
			var share = ShareOf(context, match);
			if (share == null) return;
			var body = JsonBody(context);
			if (!KnownFile(context, (string)body["fileId"])) return;
			share.FileId = (string)body["fileId"] ?? share.FileId;
			share.Privacy = (string)body["privacy"] ?? share.Privacy;
			Server.Text(context, 204, "");
		}

		[Route("DELETE", "^/api/v1/shares/(?<hash>[^/]+)$")]
		private void DeleteShare(HttpListenerContext context, Match match)
		{
			var share = ShareOf(context, match);
			if (share == null) return;
			Shares.Remove(share.Hash);
			ShareAnswer(context, 200, share);
		}

		[Route("POST", "^/api/v1/media/(?<id>[^/]+)$")]
		private void PostMedia(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			var body = JsonBody(context);
			foreach (var id in new[] { match.Groups["id"].Value, (string)body["posterFileId"], (string)body["spritesFileId"], (string)body["xmpFileId"] })
			{
				if (!KnownFile(context, id)) return;
			}

			Media[match.Groups["id"].Value] = body;
			Server.Json(context, 200, body);
		}
	}
}
