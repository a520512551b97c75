/*
 * Passed to IFetchedProject.UpdateAsync to choose its update mode; RejectIfChanged is the default
 * value, 0.
 */
namespace ObsaDex.CloudServices.Api.Clients.WebAssembly
{
	public enum ETagOption
	{
		RejectIfChanged,
		AlwaysUpdate
	}
}
