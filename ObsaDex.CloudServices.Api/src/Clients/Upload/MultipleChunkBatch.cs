/*
 * Uploads several chunks of one file in a single storage call, keyed by each chunk's index and
 * size, and reports the batch's total size. StorageApiException from that call is rethrown as
 * UploadFailedException with the same message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	internal class MultipleChunkBatch : IChunkBatch
	{
		private readonly IEnumerable<ChunkData> _chunkData;

		public MultipleChunkBatch(IEnumerable<ChunkData> chunkData)
		{
			_chunkData = chunkData;
		}

		public async Task UploadToAsync(IObsaDexStorageApi storageApi)
		{
			// ChunkMetadata shown here does not override equality, so each new instance is a
			// distinct key. The streams are built before the try, so only the upload call's
			// StorageApiException is translated.
			var chunkStreams = _chunkData.ToDictionary(chunkData =>
				new ChunkMetadata {Index = chunkData.Index, SizeInBytes = chunkData.Size},
				chunkData => (IReadOnlyStreamWrap) new MemoryStreamWrap(chunkData.GetChunkStream()));

			try
			{
				// Only the first chunk's file id is sent, so every chunk in the batch goes under
				// it; an empty batch makes First throw InvalidOperationException.
				var fileId = _chunkData.First().FileId;
				await storageApi.UploadFileChunkMultipleAsync(fileId, chunkStreams).ConfigureAwait(false);
			}
			catch (StorageApiException e)
			{
				throw new UploadFailedException(e.Message, e);
			}
		}

		public long Size
		{
			get { return _chunkData.Sum(data => data.Size); }
		}
	}
}
