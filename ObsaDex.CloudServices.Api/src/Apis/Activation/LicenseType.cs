/*
 * NotSet is 0, so it is the default value of an unassigned LicenseType.
 */
namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public enum LicenseType
	{
		NotSet,
		SingleUser,
		MultiUser,
	}
}
