/*
 * Fetches ServerInformation, and its factory method needs no token provider.
 */
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IInstanceApi
	{
		Task<ServerInformation> GetServerInformationAsync();
	}
}
