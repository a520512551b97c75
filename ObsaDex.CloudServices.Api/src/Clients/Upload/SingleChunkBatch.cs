/*
 * Uploads one chunk on its own by passing its file id, index, stream and size to the storage API.
 * It converts StorageApiException into UploadFailedException and keeps the original as the inner
 * exception.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	internal class SingleChunkBatch : IChunkBatch
	{
		private readonly ChunkData _chunkData;

		public SingleChunkBatch(ChunkData chunkData)
		{
			_chunkData = chunkData;
		}

		public async Task UploadToAsync(IObsaDexStorageApi storageApi)
		{
			try
			{
				// Unlike the multi-chunk batch, the stream is created inside the try, but only
				// StorageApiException is translated.
				var chunkStream = new MemoryStreamWrap(_chunkData.GetChunkStream());
				await storageApi.UploadFileChunkAsync(_chunkData.FileId, _chunkData.Index, chunkStream, _chunkData.Size).ConfigureAwait(false);
			}
			catch (StorageApiException e)
			{
				throw new UploadFailedException(e.Message, e);
			}
		}

		public long Size
		{
			get { return _chunkData.Size; }
		}
	}
}
