/*
 * User calls for the presentation service. They ensure a user is provisioned, either by ObsaDexId
 * with a bool result or by email with an optional display name. They also read a profile with no
 * arguments, and list owned videos and groups through request objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IUserApi
	{
		Task<bool> EnsureUserIsProvisionedByObsaDexIdAsync(string obsaDexId);

		Task<ProvisionUserResponse> EnsureUserIsProvisionedAsync(string emailAddress, string displayName = null);

		Task<PresentProfile> GetProfileAsync();

		Task<List<MediaDetails>> GetOwnedVideosAsync(GetOwnedVideosRequest getOwnedVideosRequest);

		Task<List<GroupResponse>> GetGroupsAsync(GetUserGroupsRequest getUserGroupsRequest);
	}
}
