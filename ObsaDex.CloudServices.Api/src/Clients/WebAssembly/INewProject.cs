/*
 * Holds the creation parameters for a project that does not exist yet; CreateAsync turns it into
 * an IFetchedProject, so set the parameters first.
 */
using System.Threading.Tasks;
using System.Net.Http;
using ObsaDex.CloudServices.Api.Apis.WebAssembly;

namespace ObsaDex.CloudServices.Api.Clients.WebAssembly
{
	public interface INewProject
	{
		ProjectCreationParameters ProjectCreationParameters { get; set; }
		Task<IFetchedProject> CreateAsync();
	}
}
