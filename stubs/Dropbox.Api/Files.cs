// Stand-in for the Dropbox.Api package's file routes and types (namespace Dropbox.Api.Files): only what
// Dropbox calls, written from its callers, sent to the stand-in server (stubs/StandInServer/Dropbox.cs).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Dropbox.Api.Files
{
	public class FilesUserRoutes
	{
		private readonly DropboxClient _client;

		internal FilesUserRoutes(DropboxClient client)
		{
			_client = client;
		}

		public async Task<ListFolderResult> ListFolderAsync(ListFolderArg listFolderArg)
		{
			return new ListFolderResult(await _client.Rpc("files/list_folder", new { path = listFolderArg.Path }).ConfigureAwait(false));
		}

		public async Task<ListFolderResult> ListFolderContinueAsync(string cursor)
		{
			return new ListFolderResult(await _client.Rpc("files/list_folder/continue", new { cursor }).ConfigureAwait(false));
		}

		public async Task<Metadata> GetMetadataAsync(string path)
		{
			return Metadata.FromJson(await _client.Rpc("files/get_metadata", new { path }).ConfigureAwait(false));
		}

		public async Task<FolderMetadata> CreateFolderAsync(string path)
		{
			var result = await _client.Rpc("files/create_folder_v2", new { path, autorename = false }).ConfigureAwait(false);
			return (FolderMetadata)Metadata.FromJson((JObject)result["metadata"], "folder");
		}

		public async Task<UploadSessionStartResult> UploadSessionStartAsync(Stream body)
		{
			var result = await _client.Content("files/upload_session/start", new { close = false }, body).ConfigureAwait(false);
			return new UploadSessionStartResult((string)result["session_id"]);
		}

		public Task UploadSessionAppendV2Async(UploadSessionCursor cursor, Stream body)
		{
			return _client.Content("files/upload_session/append_v2", new { cursor = cursor.ToJson(), close = false }, body);
		}

		public async Task<FileMetadata> UploadSessionFinishAsync(UploadSessionCursor cursor, CommitInfo commit, Stream body)
		{
			var arg = new { cursor = cursor.ToJson(), commit = new { path = commit.Path, mode = "add", autorename = false } };
			return (FileMetadata)Metadata.FromJson(await _client.Content("files/upload_session/finish", arg, body).ConfigureAwait(false), "file");
		}
	}

	public class ListFolderArg
	{
		public ListFolderArg(string path)
		{
			Path = path;
		}

		public string Path { get; }
	}

	public class ListFolderResult
	{
		internal ListFolderResult(JObject json)
		{
			Entries = json["entries"].Select(entry => Metadata.FromJson((JObject)entry)).ToList();
			Cursor = (string)json["cursor"];
			HasMore = (bool)json["has_more"];
		}

		public IList<Metadata> Entries { get; }
		public string Cursor { get; }
		public bool HasMore { get; }
	}

	public class Metadata
	{
		public string Name { get; private set; }
		public string PathLower { get; private set; }
		public string PathDisplay { get; private set; }
		public bool IsFolder => this is FolderMetadata;
		public bool IsDeleted => this is DeletedMetadata;

		internal static Metadata FromJson(JObject json, string tag = null)
		{
			Metadata metadata;
			switch ((string)json[".tag"] ?? tag)
			{
				case "folder": metadata = new FolderMetadata(); break;
				case "file": metadata = new FileMetadata(); break;
				default: metadata = new DeletedMetadata(); break;
			}
			metadata.Name = (string)json["name"];
			metadata.PathLower = (string)json["path_lower"];
			metadata.PathDisplay = (string)json["path_display"];
			return metadata;
		}
	}

	public class FolderMetadata : Metadata
	{
	}

	/// <summary>
	/// This FileMetadata carries only a name and two paths, whereas the Dropbox SDK's FileMetadata
	/// also has Id, Size, Rev and ServerModified.
	/// </summary>
	public class FileMetadata : Metadata
	{
	}

	public class DeletedMetadata : Metadata
	{
	}

	public class UploadSessionStartResult
	{
		internal UploadSessionStartResult(string sessionId)
		{
			SessionId = sessionId;
		}

		public string SessionId { get; }
	}

	public class UploadSessionCursor
	{
		public UploadSessionCursor(string sessionId, ulong offset)
		{
			SessionId = sessionId;
			Offset = offset;
		}

		public string SessionId { get; }
		public ulong Offset { get; }

		internal object ToJson() => new { session_id = SessionId, offset = Offset };
	}

	public class CommitInfo
	{
		public CommitInfo(string path)
		{
			Path = path;
		}

		public string Path { get; }
	}
}
