/*
 * Uploads files to the storage service in fixed-size chunks, and wraps the other storage calls
 * such as copy, delete, owner change and metadata lookups. Every upload overload ends in the
 * private UploadAsync, which opens an upload through StorageApi and cuts the stream into chunks.
 * UploadChunksAsync sends those chunks in batches under a semaphore, and UploadAsync then asks the
 * service to complete the file, re-sending only the chunks it reports missing. The settings
 * properties are client state read when each call runs, so set them before starting an upload.
 * Progress and completion are reported through two events raised from inside the upload, possibly
 * on a thread-pool thread because of ConfigureAwait(false).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    public class StorageClient : IStorageClient
    {
        private int _chunkSize;
        private readonly string _storageApiBaseUrl;
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        /// <summary>
        /// Starts at 1, so each request carries one chunk until ChunksPerRequest is set.
        /// </summary>
        private uint _chunksPerRequest = 1;

        /// <summary>
        /// 4 * 1024 * 1024 = 4,194,304 bytes is the largest ChunkSize the setter accepts, and it is
        /// also the default the constructor sets.
        /// </summary>
        public static readonly int MaxChunkSize = 4 * 1024 * 1024;
        public static readonly int DefaultNumUploadThreads = 4;
        public static readonly int DefaultMaxUploadRetries = 3;
        public static readonly int MaxNumChunksPerRequest = 16;
        /// <summary>
        /// 4 * 16 = 64 chunks, used as the constructor's default for MaxQueuedChunks.
        /// </summary>
        public static readonly int DefaultMaxQueuedChunks = 4 * MaxNumChunksPerRequest;

        /// <summary>
        /// Byte length of each chunk and also the stride used to seek to a chunk, so it must not
        /// change while an upload runs; values above MaxChunkSize throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int ChunkSize
        {
            get { return _chunkSize; }
            set
            {
                if (value > MaxChunkSize)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("The max chunk size allowed is {0}", MaxChunkSize));
                }
                _chunkSize = value;
            }
        }

        public int MaxQueuedChunks { get; set; }
        /// <summary>
        /// Number of batches allowed in flight at once for one upload; it sizes the semaphore in
        /// UploadChunksAsync and defaults to 4.
        /// </summary>
        public int MaxConcurrentRequestsPerUpload { get; set; }
        /// <summary>
        /// Number of upload-then-complete passes the private UploadAsync makes before giving up
        /// with UploadFailedException.
        /// </summary>
        public int MaxUploadRetries { get; set; }
        public IMultiplexingHint MultiplexingHint { get; set; }
        public bool ShouldGenerateAssessment { get; set; }
        public string SharedStorageId { get; set; }
        /// <summary>
        /// Built by the constructor from the token provider and base URL, and settable so another
        /// IObsaDexStorageApi can be swapped in; every storage call in this class goes through it.
        /// </summary>
        public IObsaDexStorageApi StorageApi { get; set; }

        /// <summary>
        /// Number of chunks ChunkBatcher groups into one request. The accepted range is 1 to 16:
        /// for example, 0 or 17 throws ArgumentException and leaves the old value in place.
        /// </summary>
        public uint ChunksPerRequest
        {
            get { return _chunksPerRequest; }
            set
            {
                if (value == 0)
                {
                    throw new ArgumentException("Chunks per request cannot be 0.", "value");
                }

                if (value > MaxNumChunksPerRequest)
                {
                    throw new ArgumentException(string.Format("Chunks per request cannot exceed {0}", MaxNumChunksPerRequest), "value");
                }

                _chunksPerRequest = value;
            }
        }

        public event EventHandler<UploadProgressEventArgs> UploadProgressChanged;

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null check and the call cannot cause a NullReferenceException.
        /// </summary>
        protected virtual void OnUploadProgressChanged(UploadProgressEventArgs e)
        {
            var handler = UploadProgressChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler<UploadCompletedEventArgs> UploadCompleted;

        /// <summary>
        /// Checks both ids locally and throws ArgumentException on null, empty or whitespace before
        /// any request is made.
        /// </summary>
        public Task<FileMetadata> ChangeFileOwnerAsync(string fileId, string newObsaDexId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            if (string.IsNullOrWhiteSpace(newObsaDexId))
            {
                throw new ArgumentException("NewObsaDexId cannot be null or whitespace.", "newObsaDexId");
            }

            return StorageApi.ChangeFileOwnerAsync(fileId, newObsaDexId);
        }

        protected virtual void OnUploadComplete(UploadCompletedEventArgs e)
        {
            var handler = UploadCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Defaults are applied before the provider check, so a null provider throws
        /// InvalidOperationException rather than ArgumentNullException; a null base URL falls back
        /// to ApiUrls.StorageBaseUrl.
        /// </summary>
        public StorageClient(IOauth2AccessTokenProvider accessTokenProvider, string storageApiBaseUrl = null)
        {
            ChunkSize = MaxChunkSize;
            MaxQueuedChunks = DefaultMaxQueuedChunks;
            MaxConcurrentRequestsPerUpload = DefaultNumUploadThreads;
            MaxUploadRetries = DefaultMaxUploadRetries;

            if (accessTokenProvider == null)
            {
                throw new InvalidOperationException("AccessTokenProvider cannot be null");
            }
            _storageApiBaseUrl = storageApiBaseUrl ?? ApiUrls.StorageBaseUrl;
            _accessTokenProvider = accessTokenProvider;
            StorageApi = new ObsaDexStorageApi(_accessTokenProvider, _storageApiBaseUrl);
        }

        public Task<ObsaDexFile> UploadAsync(string filePath, IFile file)
        {
            return UploadAsync(filePath, CancellationToken.None, file);
        }

        public Task<ObsaDexFile> UploadSupportingFileAsync(string filePath, string parentFileId, string supportingFileType, IFile file)
        {
            return UploadSupportingFileAsync(filePath, parentFileId, supportingFileType, CancellationToken.None, file);
        }

        /// <summary>
        /// Uses a FileWrap when no IFile is given, checks that the path exists, and uploads under
        /// the bare file name: a path ending in reports/q1.pptx is uploaded as q1.pptx. The stream
        /// is disposed whether the upload succeeds or throws.
        /// </summary>
        public async Task<ObsaDexFile> UploadAsync(string filePath, CancellationToken token, IFile file)
        {
            file = file ?? new FileWrap();
            if (!await file.ExistsAsync(filePath).ConfigureAwait(false))
            {
                throw new FileNotFoundException(string.Format("Could not find file {0} to upload", filePath));
            }

            using (Stream fileStream = await file.OpenReadAsync(filePath).ConfigureAwait(false))
            {
                return await UploadAsync(fileStream, Path.GetFileName(filePath), token).ConfigureAwait(false);
            }
        }

        public Task<ObsaDexFile> UploadSupportingFileAsync(string filePath, string parentFileId, string supportingFileType, CancellationToken token, IFile file)
        {
            return UploadSupportingFilePrivateAsync(filePath, parentFileId, supportingFileType, token, file);
        }

        public Task<ObsaDexFile> UploadAsync(Stream stream, string fileName)
        {
            return UploadAsync(stream, fileName, CancellationToken.None);
        }

        public Task<ObsaDexFile> UploadSupportingFileAsync(Stream stream, string fileName, string parentFileId, string supportingFileType)
        {
            return UploadSupportingFileAsync(stream, fileName, parentFileId, supportingFileType, CancellationToken.None);
        }

        public Task<ObsaDexFile> UploadAsync(Stream stream, string fileName, CancellationToken token)
        {
            return UploadPrivateAsync(stream, fileName, token);
        }

        public Task<ObsaDexFile> UploadSupportingFileAsync(Stream stream, string fileName, string parentFileId, string supportingFileType, CancellationToken token)
        {
            return UploadSupportingFilePrivateAsync(stream, fileName, parentFileId, supportingFileType, token);
        }

        /// <summary>
        /// Same file-to-stream step as the path overload of UploadAsync, but it builds
        /// supporting-file details that carry the parent id and type.
        /// </summary>
        private async Task<ObsaDexFile> UploadSupportingFilePrivateAsync(string filePath, string parentFileId, string supportingFileType, CancellationToken token, IFile file)
        {
            file = file ?? new FileWrap();
            if (!await file.ExistsAsync(filePath).ConfigureAwait(false))
            {
                throw new FileNotFoundException(string.Format("Could not find file {0} to upload", filePath));
            }

            using (Stream fileStream = await file.OpenReadAsync(filePath).ConfigureAwait(false))
            {
                return await UploadSupportingFilePrivateAsync(fileStream, Path.GetFileName(filePath), parentFileId, supportingFileType, token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Takes the client's MultiplexingHint, SharedStorageId and ShouldGenerateAssessment as
        /// they are at call time and puts them into the upload details.
        /// </summary>
        private Task<ObsaDexFile> UploadPrivateAsync(Stream stream, string fileName, CancellationToken token)
        {
            var uploadDetails = new NewUploadDetails(fileName)
            {
                MultiplexingHint = MultiplexingHint,
                SharedStorageId = SharedStorageId,
                ShouldGenerateAssessment = ShouldGenerateAssessment
            };

            return UploadAsync(stream, fileName, token, uploadDetails);
        }

        private Task<ObsaDexFile> UploadSupportingFilePrivateAsync(Stream stream, string fileName, string parentFileId, string supportingFileType, CancellationToken token)
        {
            var uploadDetails = new NewUploadDetails(fileName, parentFileId, supportingFileType)
            {
                MultiplexingHint = MultiplexingHint,
                SharedStorageId = SharedStorageId,
                ShouldGenerateAssessment = ShouldGenerateAssessment
            };

            return UploadAsync(stream, fileName, token, uploadDetails);
        }

        /// <summary>
        /// Needs a readable, seekable stream, because Length gives the total size and each chunk is
        /// read by seeking to its absolute offset.
        /// </summary>
        private async Task<ObsaDexFile> UploadAsync(Stream stream, string fileName, CancellationToken token, NewUploadDetails uploadDetails)
        {
            if (!stream.CanRead || !stream.CanSeek)
            {
                throw new ArgumentException("Unsupported stream type given.");
            }
            // Creates the upload on the service first; the returned FileId then identifies the
            // chunks, the completion call, a cancellation delete and the final file.
            var newResult = await StorageApi.NewUploadAsync(uploadDetails).ConfigureAwait(false);
            string uploadId = newResult.FileId; 
            var totalBytes = stream.Length;
            // Reports 0 of totalBytes before any chunk is sent.
            OnUploadProgressChanged(new UploadProgressEventArgs(fileName, totalBytes, 0));
            var expectedChunkCalculator = new ExpectedChunkCalculator(ChunkSize);
            // The full chunk list is kept for every completion call, while chunksToUpload shrinks
            // to whatever the service reports missing.
            List<ChunkMetadata> expectedChunks = expectedChunkCalculator.Calculate(totalBytes);
            List<ChunkMetadata> chunksToUpload = expectedChunks;
            OperationCanceledException operationCanceledException = null;
            try
            {
                int retryCount = 0;
                // Example with MaxUploadRetries 3: pass one sends every chunk, and if completion
                // names chunks 2 and 7 as missing, pass two sends just those. If the third
                // completion still fails, the loop ends and UploadFailedException is thrown. With
                // a value of 0 or less, no pass runs. Errors other than MissingChunksException and
                // OperationCanceledException propagate without a retry.
                while (retryCount < MaxUploadRetries)
                {
                    await UploadChunksAsync(uploadId, stream, chunksToUpload, fileName, totalBytes, token).ConfigureAwait(false);
                    try
                    {
                        // Always sends the whole expected list, not just the re-sent chunks, with
                        // ForceReUpload as the conflict mode.
                        await StorageApi.CompleteAsync(uploadId, expectedChunks, ConflictHandlingMode.ForceReUpload).ConfigureAwait(false);
                        // Raised once completion succeeds and before the content URI is fetched,
                        // so listeners see completion even if that lookup then fails.
                        OnUploadComplete(new UploadCompletedEventArgs(fileName));
                        var contentUrl = await GetContentUriAsync(uploadId).ConfigureAwait(false);
                        return new ObsaDexFile { Id = uploadId, ContentUrl = contentUrl.AbsoluteUri };

                    }
                    catch (MissingChunksException e)
                    {
                        chunksToUpload = e.MissingChunks;
                    }
                    retryCount++;
                }
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is held rather than rethrown here, so the partly uploaded file can
                // be deleted first.
                operationCanceledException = e;
            }
            if (operationCanceledException != null)
            {
                await StorageApi.DeleteFileAsync(uploadId).ConfigureAwait(false); //Don't pass the token because we need this to work if the upload was canceled
                throw operationCanceledException;
            }
            throw new UploadFailedException(string.Format("Upload failed exceeded max retry count: {0}", MaxUploadRetries));
        }

        /// <summary>
        /// Rejects only null, unlike the other id checks that also reject empty or whitespace; the
        /// URI is read from the file's metadata.
        /// </summary>
        public Task<Uri> GetContentUriAsync(string fileId)
        {
            if (fileId == null)
            {
                throw new ArgumentNullException("fileId", "FileId cannot be null.");
            }
            return StorageApi.GetFileMetadataAsync(fileId).ContinueAndPropagateExceptions(result => result.ContentUri);
        }

        public Task<ObsaDexFile> CreateFileFromUrlAsync(string fileUrl)
        {
            return CreateFileFromUrlAsync(fileUrl, string.Empty, string.Empty);
        }

        /// <summary>
        /// Leaves the file name empty and passes on the given content type.
        /// </summary>
        public Task<ObsaDexFile> CreateFileFromUrlAysnc(string fileUrl, string contentType)
        {
            return CreateFileFromUrlAsync(fileUrl, string.Empty, contentType);
        }

        /// <summary>
        /// The URL must parse as absolute, so a relative path such as files/a.pdf throws
        /// ArgumentException before any request; the original string, not the parsed Uri, is what
        /// gets sent.
        /// </summary>
        public Task<ObsaDexFile> CreateFileFromUrlAsync(string fileUrl, string fileName, string contentType)
        {
            Uri uri;
            if (!Uri.TryCreate(fileUrl, UriKind.Absolute, out uri))
            {
                throw new ArgumentException("fileUrl must be a valid URI.", "fileUrl");
            }

            var result = StorageApi.NewUploadFromUrlAsync(new NewUploadFromUrlDetails
            {
                FileUrl = fileUrl,
                MultiplexingHint = MultiplexingHint,
                ShouldGenerateAssessment = ShouldGenerateAssessment,
                ContentType = contentType,
                FileName = fileName
            });

            // Maps the service result to an ObsaDexFile using its FileId and FileUri.
            return result.ContinueAndPropagateExceptions(file => new ObsaDexFile { Id = file.FileId , ContentUrl = file.FileUri });
        }

        public Task<ObsaDexFile> CreateFileFromDestinationAndPublishIdAsync(string destinationId, string publishId)
        {
            if (string.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("DestinationId cannot be null or empty.", "destinationId");
            }

            if (string.IsNullOrWhiteSpace(publishId))
            {
                throw new ArgumentException("PublishId cannot be null or empty.", "publishId");
            }

            var result = StorageApi.NewUploadFromDestinationAndPublishIdAsync(new NewUploadFromDestinationAndPublishDetails
            {
                DestinationId = destinationId,
                PublishId = publishId,
                MultiplexingHint = MultiplexingHint,
                ShouldGenerateAssessment = ShouldGenerateAssessment
            });

            return result.ContinueAndPropagateExceptions(file => new ObsaDexFile { Id = file.FileId, ContentUrl = file.FileUri });
        }

        /// <summary>
        /// Reads the file's metadata and returns its IsComplete flag.
        /// </summary>
        public Task<bool> IsFileCompleteAsync(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            return StorageApi.GetFileMetadataAsync(fileId).ContinueAndPropagateExceptions(result => result.IsComplete);
        }

        public Task<ObsaDexFile> CopyFileAsync(string existingFileId)
        {
            var result = StorageApi.CopyFileAsync(new CopyFileDetails
            {
                ExistingFileId = existingFileId,
                ShouldGenerateAssessment = ShouldGenerateAssessment
            });

            return result.ContinueAndPropagateExceptions(copied =>  new ObsaDexFile {ContentUrl = copied.FileUri, Id = copied.FileId});
        }

        public Task DeleteFileAsync(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            return StorageApi.DeleteFileAsync(fileId);
        }

        /// <summary>
        /// Splits the chunks into batches of ChunksPerRequest, runs up to
        /// MaxConcurrentRequestsPerUpload batch uploads at a time, and returns only after all have
        /// finished.
        /// </summary>
        private async Task UploadChunksAsync(string fileId, Stream stream, IEnumerable<ChunkMetadata> chunks, string filename, long totalBytes, CancellationToken token)
        {
            var chunkBatcher = new ChunkBatcher(ChunksPerRequest);
            // Select is deferred, so each chunk's bytes are read from the stream only when the
            // batcher enumerates it, not all up front.
            IEnumerable<IChunkBatch> chunkBatches = chunkBatcher.PartitionChunksIntoBatches(chunks.Select(chunkMetaData => ReadChunkFromStream(fileId, stream, chunkMetaData)));

            using (var throttlingSemaphore = new SemaphoreSlim(MaxConcurrentRequestsPerUpload))
            {
                var tasks = new List<Task>();
                long bytesSent = 0;
                foreach (var batch in chunkBatches)
                {
                    // Checked per batch so cancellation stops new batches; batch uploads already
                    // started do not receive the token.
                    token.ThrowIfCancellationRequested();
                    // Waits until a slot frees, which caps in-flight batches; each task releases
                    // its slot in finally, so a failing batch does not keep one.
                    await throttlingSemaphore.WaitAsync(token).ConfigureAwait(false);
                    // Local copies give each lambda its own batch and semaphore reference.
                    var localBatch = batch;
                    var semaphore = throttlingSemaphore;
                    var task = Task.Run(async () =>
                    {
                        try
                        {
                            await localBatch.UploadToAsync(StorageApi).ConfigureAwait(false);
                        }
                        finally
                        {
                            semaphore.Release();
                        }
                    }, token);
                    tasks.Add(task);

                    // Counts a batch as sent when it is dispatched, not when its request finishes,
                    // so reported progress can run ahead of the service.
                    bytesSent += batch.Size;
                    OnUploadProgressChanged(new UploadProgressEventArgs(filename, totalBytes, bytesSent));
                }

                // Waits for every batch; if any failed, the await rethrows, so the caller skips
                // the completion step for this pass.
                await Task.WhenAll(tasks.ToArray()).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Seeks to Index * ChunkSize, then reads that chunk's SizeInBytes. For example, index 3
        /// with 4,194,304-byte chunks starts at byte 12,582,912.
        /// </summary>
        private ChunkData ReadChunkFromStream(string fileId, Stream stream, ChunkMetadata chunkMetadata)
        {
            stream.Seek(chunkMetadata.Index * ChunkSize, SeekOrigin.Begin);
            byte[] bytes = ReadBytes(stream, chunkMetadata.SizeInBytes);
            return new ChunkData(fileId, chunkMetadata.Index, bytes);
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked; a return of 0 means the
        /// stream ended early, which throws ArgumentException naming the requested count and how
        /// many bytes were read.
        /// </summary>
        private static byte[] ReadBytes(Stream stream, int bytes)
        {
            var buffer = new byte[bytes];
            int read = 0;
            while (read < bytes)
            {
                int result = stream.Read(buffer, read, bytes - read);
                if (result == 0)
                {
                    throw new ArgumentException(string.Format("Expected stream to contain {0} more bytes, but hit end of stream after {1} bytes", bytes, read));
                }

                read += result;
            }

            return buffer;
        }
    }
}
