/*
 * Describes one thumbnail by a fixed URL plus settable file, folder, size and time-offset details,
 * and can check whether the image at that URL is available.
 */
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class Thumbnail : IThumbnail
	{
		public string FileId { get; set; }
		public string FileName { get; set; }
		public string Folder { get; set; }
		public string Url { get; }
		public double TimeOffsetInSeconds { get; set; }
		public int Height { get; set; }
		public int Width { get; set; }
		public int MinDimension { get; set; }

		public Thumbnail(string url)
		{
			Url = url;
		}

		/// <summary>
		/// Sends a HEAD request through a client built per call; only 200 returns true, and any
		/// other status gives false.
		/// </summary>
		public async Task<bool> IsReadyAsync()
		{
			var request = new RestRequest(HttpMethod.Head);
			var response = await RestClientFactory.Create(Url).ExecuteAsync(request).ConfigureAwait(false);
			if (response.StatusCode == System.Net.HttpStatusCode.OK)
			{
				return true;
			}
			return false;
		}
	}
}
