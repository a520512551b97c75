/*
 * Immutable options for UserApi.GetGroupsAsync, where "me" or a blank ObsaDexId becomes the access
 * token's id.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	public class GetUserGroupsRequest
	{
		public GetUserGroupsRequest(string obsaDexId = "me", int? take = null, string from = null)
		{
			ObsaDexId = obsaDexId;
			Take = take;
			From = from;
		}

		public string ObsaDexId { get; private set; }

		/// <summary>
		/// Take and From are added to the query only when set and non-blank.
		/// </summary>
		public int? Take { get; private set; }

		public string From { get; private set; }
	}
}
