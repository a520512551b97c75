/*
 * Requests thumbnails for a stored file, one or many at a time, and fetches one thumbnail again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public interface IThumbnail
	{
		string FileId { get; }
		string FileName { get; }
		string Folder { get; }
		string Url { get; }
		double TimeOffsetInSeconds { get; }
		int Height { get; }
		int Width { get; }
		int MinDimension { get; }
		Task<bool> IsReadyAsync();
	}

	public interface IThumbnailApi
	{
		Task<IThumbnail> CreateThumbnailAsync(string fileId, ThumbnailRequestInfo thumbnailRequestInfo);
		Task<IEnumerable<IThumbnail>> CreateThumbnailsAsync(string fileId, IEnumerable<ThumbnailRequestInfo> thumbnailRequests);
		Task<IEnumerable<IThumbnail>> CreateThumbnailsAsync(ThumbnailRequest thumbnailRequest);
		/// <summary>
		/// Takes the same three values that IThumbnail exposes as FileId, Folder and FileName.
		/// </summary>
		Task<IThumbnail> GetThumbnailAsync(string fileId, string folder, string fileName);
	}
}
