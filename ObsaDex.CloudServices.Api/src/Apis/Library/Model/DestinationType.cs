/*
 * SharePointTeamSite is 0 and so the default, and Unknown is 5.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	public enum DestinationType
	{
		SharePointTeamSite,
		OneDriveForBusiness,
		Relay,
		Present,
		ObsaDexStorage,
		Unknown,
	}
}
