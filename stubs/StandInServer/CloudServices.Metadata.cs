// Stand-in for the vendor's file metadata service (api/v5) and thumbnail service (POST api/v2) that ObsaDex.CloudServices.Api's
// FileMetadataApi and ThumbnailApi call, over the stored files of the storage stand-in: a file's metadata is its
// state, its content URL, the name/value entries it was given (directly or read from an attached XMP file) and
// its thumbnails. A requested thumbnail is made ThumbnailDelay after the request; from then on a HEAD of its URL
// (beside the file's content URL) answers 200. Everything stays in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
	public class CloudThumbnail
	{
		public string Path { get; set; }
		public JObject Request { get; set; }
		public DateTime Made { get; set; }
	}

	public partial class CloudServices
	{
		private readonly Dictionary<string, Dictionary<string, string>> _metadata = new Dictionary<string, Dictionary<string, string>>();
		private readonly Dictionary<string, List<CloudThumbnail>> _thumbnails = new Dictionary<string, List<CloudThumbnail>>();

		/// <summary>How long the stand-in takes to make a thumbnail.</summary>
		public TimeSpan ThumbnailDelay { get; set; } = TimeSpan.FromMilliseconds(300);

		private Dictionary<string, string> MetadataOf(string fileId) =>
			_metadata.TryGetValue(fileId, out var entries) ? entries : _metadata[fileId] = new Dictionary<string, string>();

		private List<CloudThumbnail> ThumbnailsOf(string fileId) =>
			_thumbnails.TryGetValue(fileId, out var thumbnails) ? thumbnails : _thumbnails[fileId] = new List<CloudThumbnail>();

		private object MetadataResponse(HttpListenerContext context, StoredFile file)
		{
			var root = context.Request.Url.GetLeftPart(UriPartial.Authority) + "/v6/files/" + file.Id + "/";
			return new
			{
				file.Id, IsReady = file.IsComplete, ContentUrl = ContentUri(context, file),
				Metadata = MetadataOf(file.Id).Select(e => new { Name = e.Key, e.Value }),
				Thumbnails = ThumbnailsOf(file.Id).Where(t => t.Made <= DateTime.UtcNow).Select(t => new
				{
					url = root + t.Path, FileId = file.Id, FileName = (string)t.Request["FileName"], Folder = (string)t.Request["Folder"],
					TimeOffsetInSeconds = (double?)t.Request["TimeOffsetInSeconds"] ?? 0, MinDimension = (int?)t.Request["MinDimension"] ?? 0
				})
			};
		}

		[Route("GET", "^/api/v5/(?<id>[^/]+)$")]
		private void GetMetadata(HttpListenerContext context, Match match)
		{
			var file = FileOf(context, match);
			if (file != null) Server.Json(context, 200, MetadataResponse(context, file));
		}

		/// <summary>Metadata of many files (form field ids), each with its own status.</summary>
		[Route("POST", "^/api/v5/batchQuery$")]
		private void BatchQueryMetadata(HttpListenerContext context, Match match)
		{
			var ids = (Form(context)["ids"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			Server.Json(context, 200, ids.Select(id => Files.TryGetValue(id, out var file)
				? new { Result = MetadataResponse(context, file), StatusCode = "Ok" }
				: new { Result = (object)null, StatusCode = "NotFound" }));
		}

		[Route("PUT", "^/api/v5/(?<id>[^/]+)/metadata$")]
		private void SetMetadata(HttpListenerContext context, Match match)
		{
			StoredFile file;
			if (!Authorized(context, out _) || (file = FileOf(context, match)) == null) return;
			foreach (var entry in JArray.Parse(Server.BodyText(context)))
			{
				MetadataOf(file.Id)[(string)entry["Name"]] = (string)entry["Value"];
			}

			Server.Json(context, 200, MetadataResponse(context, file));
		}

		/// <summary>Reads the entries of a stored XMP file: the simple properties of its rdf:Description elements.</summary>
		[Route("PUT", "^/api/v5/(?<id>[^/]+)/xmp$")]
		private void SetMetadataFromXmp(HttpListenerContext context, Match match)
		{
			var file = FileOf(context, match);
			if (file == null) return;
			var xmpId = (string)JObject.Parse(Server.BodyText(context))["xmpId"];
			XDocument xmp;
			try
			{
				xmp = XDocument.Parse(Encoding.UTF8.GetString(Files[xmpId].Content));
			}
			catch (Exception e) when (e is ArgumentNullException || e is KeyNotFoundException || e is System.Xml.XmlException)
			{
				Server.Json(context, 422, new { message = "no complete XMP file " + xmpId });
				return;
			}

			XNamespace rdf = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
			foreach (var description in xmp.Descendants(rdf + "Description"))
			{
				var properties = description.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != rdf).Select(a => new { a.Name, a.Value })
					.Concat(description.Elements().Where(e => !e.HasElements).Select(e => new { e.Name, e.Value }));
				foreach (var property in properties)
				{
					MetadataOf(file.Id)[description.GetPrefixOfNamespace(property.Name.Namespace) + ":" + property.Name.LocalName] = property.Value;
				}
			}

			Server.Text(context, 204, "");
		}

		/// <summary>Takes a thumbnail request for a stored file (202); each thumbnail is made ThumbnailDelay later.</summary>
		[Route("POST", "^/api/v2$")]
		private void RequestThumbnails(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out _)) return;
			var request = JObject.Parse(Server.BodyText(context));
			if (!Files.ContainsKey((string)request["FileId"] ?? ""))
			{
				Server.Json(context, 404, new { message = "no file " + request["FileId"] });
				return;
			}

			foreach (JObject thumbnail in (JArray)request["Thumbnails"])
			{
				var folder = (string)thumbnail["Folder"];
				ThumbnailsOf((string)request["FileId"]).Add(new CloudThumbnail
				{
					Path = (string.IsNullOrWhiteSpace(folder) ? "" : folder + "/") + thumbnail["FileName"], Request = thumbnail, Made = DateTime.UtcNow + ThumbnailDelay
				});
			}

			Server.Text(context, 202, "");
		}

		[Route("HEAD", "^/v6/files/(?<id>[^/]+)/(?<path>.+)$")]
		private void HeadThumbnail(HttpListenerContext context, Match match)
		{
			var made = ThumbnailsOf(match.Groups["id"].Value).Any(t => t.Path == Uri.UnescapeDataString(match.Groups["path"].Value) && t.Made <= DateTime.UtcNow);
			Server.Text(context, made ? 200 : 404, "");
		}
	}
}
