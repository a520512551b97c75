// Stand-in for the vendor's storage service (v6/files) that ObsaDex.CloudServices.Api's storage API and StorageClient call: a file is
// made empty, its chunks are PUT (multipart form data) and then completed, which joins them (409 with
// missingChunks names the chunks still missing or of the wrong size). Files can also be copied, made from a URL
// (fetched at once; the stand-in's own content URLs are read from memory) or from a destination's publish (the
// stand-in has no destination content to fetch, so that file stays incomplete), given to another owner and
// deleted. A file's content is served at its contentUri. Everything stays in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ObsaDex.CloudServices.Api.Tests")]

namespace StandInServer
{
	public class StoredFile
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public string OwnerObsaDexId { get; set; }
		public string ParentId { get; set; }
		public string SupportingFileType { get; set; }
		public string SharedStorageId { get; set; }
		public string Location { get; set; }
		public string PublishId { get; set; }
		public string ContentType { get; set; }
		public bool ShouldGenerateAssessment { get; set; }
		public Dictionary<long, byte[]> Chunks { get; } = new Dictionary<long, byte[]>();
		public byte[] Content { get; set; }
		public bool IsComplete => Content != null;
	}

	public partial class CloudServices
	{
		private const string FilesPath = "^/v6/files/(?<id>[^/]+)";

		internal Dictionary<string, StoredFile> Files { get; } = new Dictionary<string, StoredFile>();

		/// <summary>How many of the chunks PUT from now on are answered 204 but not kept, as if lost on the way.</summary>
		public int ChunksToLose { get; set; }

		private static string ContentUri(HttpListenerContext context, StoredFile file) =>
			context.Request.Url.GetLeftPart(UriPartial.Authority) + "/v6/files/" + file.Id + "/content";

		private StoredFile AddFile(HttpListenerContext context, CloudToken token, string name, JObject body)
		{
			var file = new StoredFile
			{
				Id = NewId(), Name = name, OwnerObsaDexId = token.User?.ObsaDexId, ContentType = (string)Field(body, "contentType"),
				SharedStorageId = (string)Field(body, "sharedStorageId"), ShouldGenerateAssessment = (bool?)Field(body, "shouldGenerateAssessment") ?? false
			};
			Files[file.Id] = file;
			return file;
		}

		private void NewResult(HttpListenerContext context, StoredFile file) =>
			Server.Json(context, 200, new { fileId = file.Id, fileUri = ContentUri(context, file) });

		private StoredFile FileOf(HttpListenerContext context, Match match)
		{
			if (Files.TryGetValue(match.Groups["id"].Value, out var file)) return file;
			Server.Json(context, 404, new { message = "no file " + match.Groups["id"].Value });
			return null;
		}

		private static JToken Field(JObject body, string name) => body?.GetValue(name, StringComparison.OrdinalIgnoreCase);

		private static JObject JsonBody(HttpListenerContext context)
		{
			var text = Server.BodyText(context);
			return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
		}

		/// <summary>A new empty file, a copy of an existing one, or one from a URL or a destination's publish.</summary>
		[Route("POST", "^/v6/files$")]
		private void NewFile(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out var token)) return;
			var body = JsonBody(context);
			var existingId = (string)Field(body, "existingFileId");
			var location = (string)Field(body, "location");
			if (existingId != null)
			{
				if (!Files.TryGetValue(existingId, out var existing) || !existing.IsComplete)
				{
					Server.Json(context, 404, new { message = "no complete file " + existingId });
					return;
				}

				var copy = AddFile(context, token, existing.Name, body);
				copy.Content = existing.Content;
				copy.ContentType = existing.ContentType;
				NewResult(context, copy);
			}
			else if (location != null && Field(body, "publishId") != null)
			{
				var file = AddFile(context, token, null, body);
				file.Location = location;
				file.PublishId = (string)Field(body, "publishId");
				NewResult(context, file);
			}
			else if (location != null)
			{
				byte[] content;
				var own = new Regex(FilesPath + "/content$").Match(Uri.TryCreate(location, UriKind.Absolute, out var uri) ? uri.AbsolutePath : "");
				try
				{
					content = own.Success ? Files[own.Groups["id"].Value].Content ?? throw new KeyNotFoundException() : new WebClient().DownloadData(uri);
				}
				catch (Exception e) when (e is WebException || e is KeyNotFoundException || e is ArgumentNullException)
				{
					Server.Json(context, 422, new { message = "could not fetch " + location + ": " + e.Message });
					return;
				}

				var name = (string)Field(body, "fileName");
				var file = AddFile(context, token, string.IsNullOrEmpty(name) ? uri.Segments.Last() : name, body);
				file.Location = location;
				file.Content = content;
				NewResult(context, file);
			}
			else
			{
				NewResult(context, AddFile(context, token, (string)Field(body, "fileName"), body));
			}
		}

		/// <summary>A supporting file (poster, sprites, ...) of an existing file.</summary>
		[Route("POST", FilesPath + "/(?<type>(?!complete$)[^/]+)$")]
		private void NewSupportingFile(HttpListenerContext context, Match match)
		{
			if (!Authorized(context, out var token) || FileOf(context, match) == null) return;
			var body = JsonBody(context);
			var file = AddFile(context, token, (string)Field(body, "fileName"), body);
			file.ParentId = match.Groups["id"].Value;
			file.SupportingFileType = match.Groups["type"].Value;
			NewResult(context, file);
		}

		[Route("GET", FilesPath + "$")]
		private void GetFile(HttpListenerContext context, Match match)
		{
			StoredFile file;
			if (Authorized(context, out _) && (file = FileOf(context, match)) != null) FileMetadata(context, file);
		}

		private static void FileMetadata(HttpListenerContext context, StoredFile file) =>
			Server.Json(context, 200, new
			{
				fileName = file.Name, fileId = file.Id, isComplete = file.IsComplete, contentUri = ContentUri(context, file), ownerObsaDexId = file.OwnerObsaDexId,
				uploadedChunks = file.Chunks.OrderBy(c => c.Key).Select(c => new { index = c.Key, sizeInBytes = c.Value.Length })
			});

		[Route("GET", FilesPath + "/content$")]
		private void GetContent(HttpListenerContext context, Match match)
		{
			var file = FileOf(context, match);
			if (file == null) return;
			if (file.IsComplete) Server.Bytes(context, 200, file.Content, file.ContentType ?? "application/octet-stream");
			else Server.Json(context, 404, new { message = "file " + file.Id + " is not complete" });
		}

		/// <summary>Multipart form data: chunks (chunkIndex with chunkData, or chunkData.N) answered 204; JSON: a new owner.</summary>
		[Route("PUT", FilesPath + "$")]
		private void PutFile(HttpListenerContext context, Match match)
		{
			StoredFile file;
			if (!Authorized(context, out _) || (file = FileOf(context, match)) == null) return;
			var contentType = context.Request.ContentType ?? "";
			if (!contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				var owner = UserById((string)JsonBody(context)["newOwnerTsmId"]);
				if (owner == null)
				{
					Server.Json(context, 422, new { message = "newOwnerTsmId is no known user" });
					return;
				}

				file.OwnerObsaDexId = owner.ObsaDexId;
				FileMetadata(context, file);
				return;
			}

			var parts = Multipart(Server.Body(context), contentType.Split(new[] { "boundary=" }, StringSplitOptions.None).Last().Trim('"'));
			var chunks = parts.Where(p => p.Key.StartsWith("chunkData")).ToList();
			if (chunks.Count == 0)
			{
				Server.Json(context, 422, new { message = "no chunkData" });
				return;
			}

			foreach (var chunk in chunks)
			{
				var index = chunk.Key == "chunkData" ? long.Parse(Encoding.UTF8.GetString(parts.First(p => p.Key == "chunkIndex").Value)) : long.Parse(chunk.Key.Substring(10));
				if (ChunksToLose > 0) ChunksToLose--;
				else file.Chunks[index] = chunk.Value;
			}

			Server.Text(context, 204, "");
		}

		/// <summary>The named parts of a multipart/form-data body.</summary>
		private static List<KeyValuePair<string, byte[]>> Multipart(byte[] body, string boundary)
		{
			var parts = new List<KeyValuePair<string, byte[]>>();
			var latin = Encoding.GetEncoding("ISO-8859-1");
			var text = latin.GetString(body);
			foreach (var part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None).Skip(1))
			{
				var headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (headerEnd < 0) continue;
				var name = Regex.Match(part.Substring(0, headerEnd), "name=\"?([^\";\r\n]+)").Groups[1].Value;
				var data = part.Substring(headerEnd + 4);
				parts.Add(new KeyValuePair<string, byte[]>(name, latin.GetBytes(data.EndsWith("\r\n") ? data.Substring(0, data.Length - 2) : data)));
			}

			return parts;
		}

		/// <summary>Joins the chunks when every expected one is there with its size (201), else 409 with missingChunks.</summary>
		[Route("POST", FilesPath + "/complete$")]
		private void CompleteFile(HttpListenerContext context, Match match)
		{
			StoredFile file;
			if (!Authorized(context, out _) || (file = FileOf(context, match)) == null) return;
			var expected = JsonBody(context)["expectedChunks"].Select(c => new { index = (long)c["i"], sizeInBytes = (int)c["s"] }).ToList();
			var missing = expected.Where(c => !file.Chunks.TryGetValue(c.index, out var bytes) || bytes.Length != c.sizeInBytes).ToList();
			if (missing.Count > 0)
			{
				Server.Json(context, 409, new { missingChunks = missing });
				return;
			}

			file.Content = expected.SelectMany(c => file.Chunks[c.index]).ToArray();
			Server.Text(context, 201, "");
		}

		[Route("DELETE", FilesPath + "$")]
		private void DeleteFile(HttpListenerContext context, Match match)
		{
			if (Authorized(context, out _) && FileOf(context, match) != null && Files.Remove(match.Groups["id"].Value)) Server.Text(context, 202, "");
		}
	}
}
