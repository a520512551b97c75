/*
 * Carries one presentation from its share record to a finished upload. It starts from a
 * ShareResponse and the media, storage and share APIs handed in by PresentationClient. It then
 * either uploads files through the storage client or takes file ids that already exist. Both
 * routes end in the same two steps: update the share with the media file id and privacy, then post
 * media info linking the video, poster, sprite and xmp ids. Title, Description and Privacy may be
 * edited beforehand and are sent at that point.
 */
using System;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
	public class PresentationUpload
	{
		#region Data
		private readonly IMediaApi _mediaApi;
		private readonly IStorageClient _storageClient;
		private readonly IShareApi _shareApi;
		#endregion Data

		#region Properties
		public string FileId { get; private set; }
		public string PosterId { get; private set; }
		public string SpriteId { get; private set; }
		public string XmpId { get; private set; }
		public string FileUri { get; private set; }
		public string ShareHash { get; private set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public string Privacy { get; set; }
		#endregion Properties

		#region Constructors

		/// <summary>
		/// PosterId, SpriteId and XmpId start null. FileId comes from the share and is replaced on
		/// completion.
		/// </summary>
		public PresentationUpload(ShareResponse share, IMediaApi mediaApi, IStorageClient storageClient, IShareApi shareApi)
		{
			FileId = share.FileId;
			FileUri = share.Url;
			ShareHash = share.Hash;
			Title = share.Title;
			Privacy = share.Privacy;
			_mediaApi = mediaApi;
			_storageClient = storageClient;
			_shareApi = shareApi;
		}

		#endregion Constructors

		#region Public Methods
		public Task CompleteAsync(string mediaPath, IFile file)
		{
			return CompleteAsync(mediaPath, null, null, null, file);
		}

		/// <summary>
		/// Uploads run one at a time in the order media, poster, xmp, sprite, and each id is stored
		/// as soon as its upload finishes. If a later step throws, the earlier ids stay set and
		/// neither the share nor the media is updated.
		/// </summary>
		public async Task CompleteAsync(string mediaPath, string posterPath, string spritePath, string xmpPath, IFile file)
		{
			string posterId = null;
			string spriteId = null;
			string xmpId = null;

			// Upload the media file first
			string mediaFileId = await ValidateAndUploadRequiredFileAsync(mediaPath, file).ConfigureAwait(false);
			FileId = mediaFileId;

			// Upload the poster file
			posterId = await ValidateAndUploadOptionalFileAsync(posterPath, file).ConfigureAwait(false);
			PosterId = posterId;

			// Upload the xmp file
			xmpId = await ValidateAndUploadOptionalFileAsync(xmpPath, file).ConfigureAwait(false);
			XmpId = xmpId;

			// Upload the sprite file
			spriteId = await ValidateAndUploadOptionalFileAsync(spritePath, file).ConfigureAwait(false);
			SpriteId = spriteId;

			await UpdateShareAndMediaAsync();
		}

		/// <summary>
		/// A whitespace-only media id is rejected here. The optional ids are stored even when null.
		/// </summary>
		public Task CompleteWithExistingFileIdsAsync(string mediaFileId, string posterFileId = null, string spriteFileId = null, string xmpFileId = null)
		{
			ValidateRequiredFileId(mediaFileId);

			FileId = mediaFileId;
			PosterId = posterFileId;
			SpriteId = spriteFileId;
			XmpId = xmpFileId;
			
			return UpdateShareAndMediaAsync();
		}
        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// The share update must succeed before media info is posted. Any failure in that step
        /// becomes CompletePresentationFailedException carrying only the original message text. For
        /// the media step only PostMediaException is rewrapped; other exceptions propagate as
        /// thrown.
        /// </summary>
        private async Task UpdateShareAndMediaAsync()
		{
			try
			{
				// first need to update the share with the FileId
				var updateShareRequest = new UpdateShareRequest
				{
					FileId = FileId,
					Privacy = Privacy
				};
				await _shareApi.UpdateShareAsync(ShareHash, updateShareRequest).ConfigureAwait(false);
			}
			catch (UpdateShareException ex)
			{
				throw new CompletePresentationFailedException($"Share API call failed. Inner Exception Message: {ex.Message}");
			}
			catch (Exception ex)
			{
				throw new CompletePresentationFailedException($"Share API call request failed with unexpected exception. Inner Exception Message: {ex.Message}");
			}

			// then the Media with the File Ids
			var mediaInfo = new MediaInfo
			{
				Title = Title,
				Description = Description,
				VideoId = FileId,
				XmpId = XmpId,
				PosterId = PosterId,
				SpriteId = SpriteId
			};
			try
			{
				await _mediaApi.PostMediaAsync(mediaInfo).ConfigureAwait(false);
			}
			catch (PostMediaException ex)
			{
				throw new CompletePresentationFailedException($"PostMedia API call failed. Inner Exception Message: {ex.Message}");
			}
		}

		private static void ValidateRequiredFileId(string fileId)
		{
			if (String.IsNullOrWhiteSpace(fileId))
				throw new ArgumentException("File is required");
		}

		/// <summary>
		/// A null or empty path means the optional file is skipped and its id stays null.
		/// </summary>
		private async Task<string> ValidateAndUploadOptionalFileAsync(string filePath, IFile file)
		{
			if (String.IsNullOrEmpty(filePath))
			{
				return null;
			}
			ObsaDexFile uploadedFile = await _storageClient.UploadAsync(filePath, file).ConfigureAwait(false);
			return uploadedFile.Id;
		}

		/// <summary>
		/// Checks only for null or empty, so a whitespace-only path still goes to the storage
		/// client.
		/// </summary>
		private async Task<string> ValidateAndUploadRequiredFileAsync(string filePath, IFile file)
		{
			if (String.IsNullOrEmpty(filePath))
				throw new ArgumentException("File is required", filePath);

			ObsaDexFile uploadedFile = await _storageClient.UploadAsync(filePath, file).ConfigureAwait(false);
			return uploadedFile.Id;
		}
        #endregion Private Methods
    }
}
