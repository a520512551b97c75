/*
 * Chunked file storage. NewUploadAsync starts an upload. Chunks go up one at a time by index, or
 * as a batch keyed by ChunkMetadata, each with its id. CompleteAsync finishes with the expected
 * chunk list and a ConflictHandlingMode. Files can also be started from a URL or from a
 * destination publish, and copied, deleted, re-owned or inspected.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public interface IObsaDexStorageApi
	{
		Task<NewResult> NewUploadAsync(NewUploadDetails newUploadDetails);

		Task<FileMetadata> GetFileMetadataAsync(string fileId);

		Task UploadFileChunkAsync(string id, long chunkIndex, IReadOnlyStreamWrap stream, int sizeInBytes);

		Task UploadFileChunkMultipleAsync(
			string id, IDictionary<ChunkMetadata, IReadOnlyStreamWrap> chunks);

		Task CompleteAsync(
			string id, 
			List<ChunkMetadata> expectedChunks,
			ConflictHandlingMode conflictHandlingMode);

		Task<NewResult> CopyFileAsync(CopyFileDetails copyFileDetails);

		Task DeleteFileAsync(string fileId);

		Task<NewResult> NewUploadFromUrlAsync(NewUploadFromUrlDetails newUploadDetails);

		Task<NewResult> NewUploadFromDestinationAndPublishIdAsync(NewUploadFromDestinationAndPublishDetails newUploadDetails);

		Task<FileMetadata> ChangeFileOwnerAsync(string fileId, string newObsaDexId);
	}
}
