/*
 * Defines uploads of files and streams to storage, along with creating files from URLs, from
 * copies or from a destination and publish id, checking completion, deleting and changing owners.
 * Most operations return an ObsaDexFile that describes the stored file. Upload progress and
 * completion are reported through two events rather than return values. The three tuning
 * properties are settable, so they can be changed between calls.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	public interface IStorageClient
	{
		uint ChunksPerRequest { get; set; }
		bool ShouldGenerateAssessment { get; set; }
		IMultiplexingHint MultiplexingHint { get; set; }

		/// <summary>
		/// The optional IFile lets path reads be substituted; when it is left null, file access is
		/// up to the implementation.
		/// </summary>
		Task<ObsaDexFile> UploadAsync( string filePath, IFile file = null );
		Task<ObsaDexFile> UploadAsync( string filePath, CancellationToken token, IFile file = null );

		/// <summary>
		/// A stream carries no path, so the file name is passed separately, and each overload has a
		/// twin that adds a CancellationToken.
		/// </summary>
		Task<ObsaDexFile> UploadAsync( Stream stream, string fileName );
		Task<ObsaDexFile> UploadAsync( Stream stream, string fileName, CancellationToken token );

		/// <summary>
		/// Links a supporting file to an existing parent file id, with the relation named by a
		/// free-form type string.
		/// </summary>
		Task<ObsaDexFile> UploadSupportingFileAsync( string filePath, string parentFileId, string supportingFileType, IFile file = null );
		Task<ObsaDexFile> UploadSupportingFileAsync( string filePath, string parentFileId, string supportingFileType, CancellationToken token, IFile file = null );

		Task<ObsaDexFile> UploadSupportingFileAsync( Stream stream, string fileName, string parentFileId, string supportingFileType );
		Task<ObsaDexFile> UploadSupportingFileAsync( Stream stream, string fileName, string parentFileId, string supportingFileType, CancellationToken token );

		Task<Uri> GetContentUriAsync( string fileId );
		Task<ObsaDexFile> CopyFileAsync( string existingFileId );

		Task<ObsaDexFile> CreateFileFromUrlAsync( string fileUrl );
		Task<ObsaDexFile> CreateFileFromUrlAysnc( string fileUrl, string contentType );

		Task<ObsaDexFile> CreateFileFromUrlAsync( string fileUrl, string fileName, string contentType );

		Task<ObsaDexFile> CreateFileFromDestinationAndPublishIdAsync( string destinationId, string publishId );
		Task<bool> IsFileCompleteAsync( string fileId );
		Task DeleteFileAsync( string fileId );

		/// <summary>
		/// Handlers only receive events that are raised after they are attached.
		/// </summary>
		event EventHandler<UploadProgressEventArgs> UploadProgressChanged;
		event EventHandler<UploadCompletedEventArgs> UploadCompleted;

		/// <summary>
		/// Changes the owner of a file.
		/// </summary>
		/// <param name="fileId">The id of a file you own.</param>
		/// <param name="newObsaDexId">The new owner's obsaDexId.</param>
		/// <returns>The newly updated file's metadata.</returns>
		Task<FileMetadata> ChangeFileOwnerAsync( string fileId, string newObsaDexId );
	}
}
