/*
 * Immutable options for fetching one group's media, with every value fixed at construction because
 * each setter is private.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
    public class GetGroupMediaRequest
	{
		/// <summary>
		/// Only id must be given; take, from and isDownloadable default to null.
		/// </summary>
		public GetGroupMediaRequest(string id, int? take = null, string from = null, bool? isDownloadable = null)
		{
			Id = id;
			Take = take;
			From = from;
			IsDownloadable = isDownloadable;
		}

		public string Id { get; private set; }

		public int? Take { get; private set; }

		public string From { get; private set; }

		public bool? IsDownloadable { get; private set; }
	}
}
