/*
 * Immutable options that UserApi.GetOwnedVideosAsync turns into the {id}/ownedvideos URL and its
 * query string.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	public class GetOwnedVideosRequest
	{
		/// <summary>
		/// The default "me", like a blank id, makes GetOwnedVideosAsync use the id from the current
		/// access token.
		/// </summary>
		public GetOwnedVideosRequest(string obsaDexId = "me", int? take = null, string from = null, bool? isDownloadable = null)
		{
			ObsaDexId = obsaDexId;
			Take = take;
			From = from;
			IsDownloadable = isDownloadable;
		}

		public string ObsaDexId { get; private set; }

		public int? Take { get; private set; }

		public string From { get; private set; }

		/// <summary>
		/// true sends matchTags=downloadable, false sends matchTags=notdownloadable, and null sends
		/// no matchTags parameter.
		/// </summary>
		public bool? IsDownloadable { get; private set; }
	}
}
