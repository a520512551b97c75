/*
 * IsRelay is pinned to 5, so 4 is unused and Captures becomes 6.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
	public enum DestinationAction
	{
		NotSet,
		Share,
		List,
		Publish,
		IsRelay = 5,
		Captures,
	}
}
