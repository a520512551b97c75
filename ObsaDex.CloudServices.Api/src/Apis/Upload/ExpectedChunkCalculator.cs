/*
 * Splits a total byte count into indexed chunk descriptors of the configured size, with the last
 * chunk holding any remainder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    public class ExpectedChunkCalculator
    {
        private readonly int _chunkSize;

        public ExpectedChunkCalculator(int chunkSize)
        {
            _chunkSize = chunkSize;
        }

        public List<ChunkMetadata> Calculate(long totalBytes)
        {
            // Example: 2500 bytes with size 1000 gives ceiling(2.5) = 3 chunks of 1000, 1000 and
            // 500 bytes; zero bytes gives an empty list.
            int numChunks = (int)Math.Ceiling((double)totalBytes / _chunkSize);

            long bytesLeft = totalBytes;
            return Enumerable.Range(0, numChunks).Select((chunkIndex =>
                {
                    var chunkMetadata = new ChunkMetadata();
                    chunkMetadata.Index = chunkIndex;
                    chunkMetadata.SizeInBytes = (int)Math.Min(bytesLeft, _chunkSize);
                    bytesLeft -= _chunkSize;
                    return chunkMetadata;
                })).ToList();
        }
    }
}
