/*
 * Entry point for project objects over one IWebAssemblyApi. New gives an empty NewProject, and
 * Existing wraps an id without calling the server. QueryAsync runs an OData query and wraps each
 * returned response as an already populated ExistingProject, built lazily when the result is
 * enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.WebAssembly;

namespace ObsaDex.CloudServices.Api.Clients.WebAssembly
{
	public class ProjectFactory : IProjectFactory
	{
		private readonly IWebAssemblyApi _webAssemblyApi;

		public ProjectFactory(IWebAssemblyApi webAssemblyApi)
		{
			_webAssemblyApi = webAssemblyApi;
		}

		public INewProject New()
		{
			return new NewProject(_webAssemblyApi);
		}

		public IUnfetchedProject Existing(string projectId)
		{
			return new ExistingProject(_webAssemblyApi, projectId);
		}

		public Task<IEnumerable<IUnfetchedProject>> QueryAsync(string projectOdataQuery)
		{
			return _webAssemblyApi.GetProjectsAsync(projectOdataQuery)
				.ContinueAndPropagateExceptions(result => result.Select(response => (IUnfetchedProject) new ExistingProject(_webAssemblyApi, response)));
		}
	}
}
