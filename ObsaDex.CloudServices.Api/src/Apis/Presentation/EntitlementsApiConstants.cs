/*
 * Entitlement text values shared as named constants so callers need not repeat the literals.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public static class EntitlementsApiConstants
	{
		public const string Enabled = "enabled";
		public const string Disabled = "disabled";
	}
}
