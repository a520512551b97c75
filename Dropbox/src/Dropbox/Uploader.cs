/*
 * Uploads one file into the upload folder chosen in the preferences. A name that already exists there is
 * reported through filenameExists before any byte is sent. The file goes up in chunks through an upload
 * session (a single request may carry only part of a file up to the 10 GB limit), reporting progress after
 * each chunk and stopping at the first chunk boundary after cancellation.
 */
using System;
using System.IO;
using System.Threading;
using Dropbox.Api;
using Dropbox.Api.Files;
using Dropbox.Properties;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace Dropbox
{
	public class Uploader
	{
		public const int ChunkSize = 4 * 1024 * 1024;

		private readonly DropboxClient _client;
		private readonly IOutputListener _listener;

		public Uploader(DropboxClient client, IOutputListener listener)
		{
			_client = client;
			_listener = listener;
		}

		public OutputResultInfo Upload(string filePath, string uploadName, CancellationToken cancelToken, out bool filenameExists)
		{
			var folder = (PreferencesManager.Preferences.UploadFolderPath ?? "").TrimEnd('/');
			var dropboxPath = folder + "/" + uploadName + Path.GetExtension(filePath);

			filenameExists = RequestManager.DoRequest(() => _client.Files.GetMetadataAsync(dropboxPath).Wait());
			if (filenameExists)
			{
				return new OutputResultInfo { Result = OutputResult.Failed };
			}

			using (var file = File.OpenRead(filePath))
			{
				var buffer = new byte[ChunkSize];
				ulong offset = 0;
				string sessionId = null;
				bool success = RequestManager.DoRequest(() => sessionId = _client.Files.UploadSessionStartAsync(Stream.Null).Result.SessionId);
				while (success && offset < (ulong)file.Length && !cancelToken.IsCancellationRequested)
				{
					int read = file.Read(buffer, 0, ChunkSize);
					success = RequestManager.DoRequest(() => _client.Files.UploadSessionAppendV2Async(new UploadSessionCursor(sessionId, offset), new MemoryStream(buffer, 0, read)).Wait());
					offset += (ulong)read;
					_listener?.ReportOutputProgress((int)(offset * 100 / (ulong)file.Length), 0);
				}
				if (cancelToken.IsCancellationRequested)
				{
					return new OutputResultInfo { Result = OutputResult.Cancelled };
				}

				Api.Files.FileMetadata uploaded = null;
				success = success && RequestManager.DoRequest(() => uploaded = _client.Files.UploadSessionFinishAsync(new UploadSessionCursor(sessionId, offset), new CommitInfo(dropboxPath), Stream.Null).Result);
				if (!success)
				{
					return new OutputResultInfo { Result = OutputResult.Failed, Message = Resources.ErrorDropboxCommunicatingBody };
				}
				return new OutputResultInfo { Result = OutputResult.Succeeded, OutputLocation = uploaded.PathDisplay };
			}
		}
	}
}
