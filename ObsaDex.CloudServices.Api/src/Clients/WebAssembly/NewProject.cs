/*
 * Holds creation parameters for a project not yet on the server. CreateAsync sends them and wraps
 * the response in an ExistingProject that shares the same API instance.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.WebAssembly;

namespace ObsaDex.CloudServices.Api.Clients.WebAssembly
{
	class NewProject : INewProject
	{
		private readonly IWebAssemblyApi _webAssemblyApi;

		public ProjectCreationParameters ProjectCreationParameters { get; set; }

		internal NewProject(IWebAssemblyApi webAssemblyApi)
		{
			_webAssemblyApi = webAssemblyApi;
		}

		public Task<IFetchedProject> CreateAsync()
		{
			return _webAssemblyApi.CreateProjectAsync(ProjectCreationParameters)
				.ContinueAndPropagateExceptions(result => (IFetchedProject) new ExistingProject(_webAssemblyApi, result));
		}
	}
}
