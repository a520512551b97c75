/*
 * Manages web projects by identifier. It reads one project, lists all of them or filters the list
 * with an OData parameter string, and creates, updates, deletes or retitles a project.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    public interface IWebAssemblyApi
    {
        Task<ProjectResponse> GetProjectAsync(string identifier);
        Task<IEnumerable<ProjectResponse>> GetProjectsAsync();
        Task<IEnumerable<ProjectResponse>> GetProjectsAsync(string odataParameters);
        Task<ProjectResponse> CreateProjectAsync(ProjectCreationParameters projectCreationParameters);
        Task<ProjectResponse> UpdateProjectAsync(string identifier, ProjectUpdateRequest projectUpdateParameter);
        /// <summary>
        /// This overload sends an eTag along with the update, and the overload above it sends none.
        /// </summary>
        Task<ProjectResponse> UpdateProjectAsync(string identifier, string eTag, ProjectUpdateRequest projectUpdateParameter);
        Task DeleteProjectAsync(string identifier);
        Task<ProjectResponse> SetTitleAsync(string identifier, string newTitle);
    }
}
