/*
 * String is 0, so an unset ProfileItemType reads as String.
 */
namespace ObsaDex.CloudServices.Api.Apis.Profile
{
	public enum ProfileItemType
	{
		String,
		Array,
	}
}
