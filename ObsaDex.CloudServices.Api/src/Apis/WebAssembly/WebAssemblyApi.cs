/*
 * Wraps the project endpoints of the "v2" API with async calls that get, list, create, update,
 * retitle and delete projects. Each method builds a RestRequest and runs it on the RestClient
 * inherited from BaseApi. The response then goes through ContinueAndPropagateExceptions and
 * ReturnOrThrow, given the status code that call expects. Updates carry an If-Match header holding
 * the caller's ETag, or the wildcard when none is given.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    public class WebAssemblyApi : BaseApi, IWebAssemblyApi
    {
        /// <summary>
        /// Passes "v2" as the path joined to the configured base URL, leaving authentication
        /// required.
        /// </summary>
        public WebAssemblyApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, "v2")
        {
        }

        public Task<ProjectResponse> GetProjectAsync(string identifier)
        {
            // Null, empty or whitespace identifiers are rejected before any request is built.
            if (string.IsNullOrWhiteSpace(identifier))
            {
                throw new ArgumentException("Identifier must be supplied to request a project.", "identifier");
            }

            var request = new RestRequest("projects/{identifier}", HttpMethod.Get);
            // Fills the {identifier} placeholder in the resource path.
            request.AddUrlSegment("identifier", identifier);
            // ReturnOrThrow is given 200 OK as the expected status for a single project fetch.
            return this.RestClient.ExecuteAsync<ProjectResponse>(request)
                .ContinueAndPropagateExceptions(result => result.ReturnOrThrow(HttpStatusCode.OK));
        }

        public Task<IEnumerable<ProjectResponse>> GetProjectsAsync()
        {
            var request = new RestRequest("projects", HttpMethod.Get);

            // The explicit type arguments take the OData envelope response as input and declare
            // IEnumerable<ProjectResponse> as the result, so callers get the listed projects, not
            // the envelope.
            return this.RestClient.ExecuteAsync<ODataResponse<List<ProjectResponse>>>(request)
                .ContinueAndPropagateExceptions<IRestResponse<ODataResponse<List<ProjectResponse>>>, IEnumerable<ProjectResponse>>(result => result.ReturnOrThrow(HttpStatusCode.OK));
        }

        public Task<IEnumerable<ProjectResponse>> GetProjectsAsync(string odataParameters)
        {
            // The OData text is appended as given, with no encoding here; a null value leaves the
            // resource as "projects?".
            var request = new RestRequest("projects?" + odataParameters, HttpMethod.Get);

            return this.RestClient.ExecuteAsync<ODataResponse<List<ProjectResponse>>>(request)
                .ContinueAndPropagateExceptions<IRestResponse<ODataResponse<List<ProjectResponse>>>, IEnumerable<ProjectResponse>>(result => result.ReturnOrThrow(HttpStatusCode.OK));
        }

        public Task<ProjectResponse> CreateProjectAsync(ProjectCreationParameters projectCreationParameters)
        {
            var request = new RestRequest("projects", HttpMethod.Post);

            request.AddJsonBody(projectCreationParameters);

            // add the multiplexing hint header only if one was supplied
            if (!string.IsNullOrWhiteSpace(projectCreationParameters.MultiplexingHint))
            {
                request.AddHeader("tscmultiplexinghint", projectCreationParameters.MultiplexingHint);
            }

            // Creation expects 201 Created, not 200 OK.
            return this.RestClient.ExecuteAsync<ProjectResponse>(request)
                .ContinueAndPropagateExceptions(result => result.ReturnOrThrow(HttpStatusCode.Created));
        }

        public Task<ProjectResponse> UpdateProjectAsync(string identifier, ProjectUpdateRequest projectUpdateParameter)
        {
            // The "*" ETag makes the If-Match header match whatever version of the project is
            // current.
            return this.UpdateProjectAsync(identifier, "*", projectUpdateParameter);
        }

        public Task<ProjectResponse> UpdateProjectAsync(string identifier, string eTag,
            ProjectUpdateRequest projectUpdateParameter)
        {
            var request = new RestRequest("projects/{identifier}", HttpMethod.Put);
            request.AddUrlSegment("identifier", identifier);
            // The header is added as a raw parameter with ValidateOnAdd off, so the ETag value,
            // including "*", is not checked when added.
            request.AddParameter(new Parameter
                                     {
                Name = "If-Match",
                Value = eTag,
                ValidateOnAdd = false,
                Type = ParameterType.HttpHeader
            });

            request.AddJsonBody(projectUpdateParameter);

            return this.RestClient.ExecuteAsync<ProjectResponse>(request)
                .ContinueAndPropagateExceptions(result => result.ReturnOrThrow(HttpStatusCode.OK));
        }

        public Task DeleteProjectAsync(string identifier)
        {
            var request = new RestRequest("projects/{identifier}", HttpMethod.Delete);
            request.AddUrlSegment("identifier", identifier);

            // The body is read as object and discarded; the continuation only checks for 204 No
            // Content and returns null, and the task is exposed as a plain Task.
            return this.RestClient.ExecuteAsync<object>(request)
                .ContinueAndPropagateExceptions<IRestResponse<object>, ProjectResponse>(result =>
                                                    {
                                                        result.ReturnOrThrow(HttpStatusCode.NoContent);
                                                        return null;
                                                    });
        }

        public Task<ProjectResponse> SetTitleAsync(string identifier, string newTitle)
        {
            // Titles change through their own subresource with a PUT, separate from the full
            // project update.
            var request = new RestRequest("projects/{identifier}/title", HttpMethod.Put);
            request.AddUrlSegment("identifier", identifier);

            // combine in required request object.
            var updateRequest = new TitleUpdateRequest
                                    {
                                        Title = newTitle
                                    };

            // The body is a JSON object holding only the Title member.
            request.AddJsonBody(updateRequest);

            return this.RestClient.ExecuteAsync<ProjectResponse>(request)
                .ContinueAndPropagateExceptions(result => result.ReturnOrThrow(HttpStatusCode.OK));
        }
    }
}
