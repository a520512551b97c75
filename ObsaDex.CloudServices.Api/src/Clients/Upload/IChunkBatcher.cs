/*
 * Declares how chunk data is split into batches, where each batch reports its size and uploads
 * itself through a storage API.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	internal interface IChunkBatcher
	{
		IEnumerable<IChunkBatch> PartitionChunksIntoBatches( IEnumerable<ChunkData> chunkData );
	}

	internal interface IChunkBatch
	{
		Task UploadToAsync( IObsaDexStorageApi storageApi );
		long Size { get; }
	}
}
