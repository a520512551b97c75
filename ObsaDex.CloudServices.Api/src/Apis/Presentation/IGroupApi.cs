/*
 * Group calls keyed by groupId. They list members, fetch media through a request object, add or
 * remove media identified by a hash string, and add a member by email with a role string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IGroupApi
	{
		Task<List<GroupMember>> GetGroupMembersAsync(string groupId);

		Task<List<MediaDetails>> GetMediaAsync(GetGroupMediaRequest getGroupMediaRequest);

		Task AddMediaToGroupAsync(string hash, string groupId);

		Task RemoveMediaFromGroupAsync(string hash, string groupId);

		Task AddMemberToGroupAsync(string memberEmail, string role, string groupId);
	}
}
