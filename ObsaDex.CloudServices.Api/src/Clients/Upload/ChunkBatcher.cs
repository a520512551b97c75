/*
 * Splits a sequence of chunks into upload batches. When the per-request limit is 1, each chunk
 * becomes its own SingleChunkBatch; otherwise consecutive chunks are grouped into
 * MultipleChunkBatch objects of up to that many chunks.
 */
using System.Collections.Generic;
using System.Linq;
using ObsaDex.CloudServices.Api.Apis.Upload;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	internal class ChunkBatcher : IChunkBatcher
	{
		private readonly uint _chunksPerRequest;

		public ChunkBatcher(uint chunksPerRequest)
		{
			_chunksPerRequest = chunksPerRequest;
		}

		public IEnumerable<IChunkBatch> PartitionChunksIntoBatches(IEnumerable<ChunkData> chunkData)
		{
			if (_chunksPerRequest == 1)
			{
				return chunkData.Select(chunk => new SingleChunkBatch(chunk));
			}

			// Grouping by position divided by the limit keeps the order. With a limit of 3,
			// positions 0–2 form the first batch and 3–5 the next, so 7 chunks give batches of 3,
			// 3 and 1.
			return chunkData
				.Select((data, index) => new { ChunkIndex = index, Chunk = data })
				.GroupBy(intermediary => intermediary.ChunkIndex / _chunksPerRequest)
				.Select(grouping => new MultipleChunkBatch(grouping.Select(intermediary => intermediary.Chunk)));
		}
	}
}
