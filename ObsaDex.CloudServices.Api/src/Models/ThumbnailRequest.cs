/*
 * Asks for thumbnails of a file, each described by a ThumbnailRequestInfo; the two-argument
 * constructor chains to the full one and leaves SourceFileId null.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Models
{
	public class ThumbnailRequest
	{
		public string FileId { get; set; }

		public string SourceFileId { get; set; }

		public List<ThumbnailRequestInfo> Thumbnails { get; set; }

		public ThumbnailRequest(string fileId, List<ThumbnailRequestInfo> thumbnails) : this(fileId, null, thumbnails)
		{
		}

		public ThumbnailRequest(string fileId, string sourceFileId, List<ThumbnailRequestInfo> thumbnails)
		{
			FileId = fileId;
			SourceFileId = sourceFileId;
			Thumbnails = thumbnails;
		}
	}
}
