/*
 * Publication status read from IFetchedProject.PublishState; Unpublished is the default value, 0.
 */
namespace ObsaDex.CloudServices.Api.Clients.WebAssembly
{
	public enum PublishState
	{
		Unpublished,
		Published,
		Modified
	}
}
