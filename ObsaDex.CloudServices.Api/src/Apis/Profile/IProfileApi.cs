/*
 * Create, read, upsert and delete named user profiles. Single reads go by ObsaDexId or email plus
 * a profile name. The batch reads take optional profileNames and keys filters, both defaulting to
 * null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
	public interface IProfileApi
	{
		Task CreateProfileAsync(UserProfile userProfile);

		Task<UserProfile> GetProfileAsync(string obsaDexId, string profileName);

		Task<UserProfile> GetProfileByEmailAsync(string emailAddress, string profileName);

		Task<Dictionary<string, UserProfile>> GetProfilesAsync(
			string obsaDexId,
			IEnumerable<string> profileNames = null,
			IEnumerable<string> keys = null);

		/// <summary>
		/// Each dictionary value here is a list of UserProfile, whereas GetProfilesAsync maps each
		/// key to a single profile.
		/// </summary>
		Task<Dictionary<string, List<UserProfile>>> GetProfilesByObsaDexIdForMultipleUsersAsync(
			IEnumerable<string> obsaDexIds,
			IEnumerable<string> profileNames = null,
			IEnumerable<string> keys = null);

		Task<Dictionary<string, List<UserProfile>>> GetProfilesByEmailAddressForMultipleUsersAsync(
			IEnumerable<string> emailAddresses,
			IEnumerable<string> profileNames = null,
			IEnumerable<string> keys = null);

		Task UpsertProfileAsync(UserProfile userProfile);

		Task<bool> DeleteProfileAsync(UserProfile userProfile);

		Task<bool> DeleteProfileAsync(string obsaDexId, string profileName);
	}
}
