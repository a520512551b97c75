/*
 * One requested thumbnail: its file name, folder, time offset in seconds and an optional minimum
 * dimension.
 */
namespace ObsaDex.CloudServices.Api.Models
{
	public class ThumbnailRequestInfo
	{
		public string FileName { get; set; }
		public string Folder { get; set; }
		public double TimeOffsetInSeconds { get; set; }
		public int? MinDimension { get; set; }

		public ThumbnailRequestInfo(string fileName)
		{
			FileName = fileName;
		}
	}
}
