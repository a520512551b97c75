/*
 * Represents a WebAssembly project on the server, created either from a bare id to fetch later or
 * from a ProjectResponse. Refresh, fetch and title changes call the API and copy the returned
 * response into the properties and the stored ETag. Updates send the name, owner and file data
 * back, optionally with that ETag. Duplicate builds an unsaved NewProject from the current values,
 * and the DataContract members serialize the state under camel-case names.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ObsaDex.CloudServices.Api.Apis.WebAssembly;

namespace ObsaDex.CloudServices.Api.Clients.WebAssembly
{
	[DataContract]
	public class ExistingProject : IFetchedProject, IUnfetchedProject
	{
		private readonly IWebAssemblyApi _webAssemblyApi;
		/// <summary>
		/// ETag from the last parsed response; it stays null for an id-only project until a
		/// response is parsed.
		/// </summary>
		private string _eTag;

		/// <summary>
		/// Only ProjectId is set here; the other properties keep their defaults until RefreshAsync,
		/// FetchAsync or SetTitleAsync parses a response.
		/// </summary>
		public ExistingProject(IWebAssemblyApi webAssemblyApi, string projectId)
		{
			_webAssemblyApi = webAssemblyApi;
			ProjectId = projectId;
		}

		public ExistingProject(IWebAssemblyApi webAssemblyApi, ProjectResponse projectResponse)
		{
			_webAssemblyApi = webAssemblyApi;
			ParseProjectResponse(projectResponse);
		}

		[DataMember(Name = "projectId")]
		public string ProjectId { get; private set; }

		[DataMember(Name = "projectName")]
		public string ProjectName { get; set; }

		[DataMember(Name = "projectOwner")]
		public string ProjectOwner { get; set; }

		[DataMember(Name = "projectFileId")]
		public string ProjectFileId { get; private set; }

		[DataMember(Name = "dateCreated")]
		public DateTime DateCreated { get; private set; }

		[DataMember(Name = "dateModified")]
		public DateTime DateModified { get; private set; }

		[DataMember(Name = "projectUri")]
		public string ProjectUri { get; private set; }

		[DataMember(Name = "projectFileData")]
		public object ProjectFileData { get; set; }

		[DataMember(Name = "thumbnail")]
		public string Thumbnail { get; private set; }

		[DataMember(Name = "outputId")]
		public string OutputId { get; private set; }

		[DataMember(Name = "serverUrl")]
		public string ServerUrl { get; private set; }

		[DataMember(Name = "publishState")]
		public PublishState PublishState { get; private set; }

		/// <summary>
		/// AlwaysUpdate sends without an ETag, and RejectIfChanged passes the ETag stored at the
		/// last parse. Any other value throws ArgumentException instead of returning a task.
		/// </summary>
		public Task UpdateAsync(ETagOption etagOption)
		{
			if (etagOption == ETagOption.AlwaysUpdate)
			{
				return _webAssemblyApi.UpdateProjectAsync(ProjectId, ToUpdateRequest());
			}
			if (etagOption == ETagOption.RejectIfChanged)
			{
				return _webAssemblyApi.UpdateProjectAsync(ProjectId, _eTag, ToUpdateRequest());
			}

			throw new ArgumentException("Unknown etagOption.", nameof(etagOption));
		}

		public Task SetTitleAsync(string newTitle)
		{
			return _webAssemblyApi.SetTitleAsync(ProjectId, newTitle)
				.ContinueAndPropagateExceptions(response =>
				{
					ParseProjectResponse(response);
					return true;
				});
		}

		public Task ForceUpdateAsync()
		{
			return UpdateAsync(ETagOption.AlwaysUpdate);
		}

		public Task DeleteAsync()
		{
			return _webAssemblyApi.DeleteProjectAsync(ProjectId);
		}

		public Task<IFetchedProject> FetchAsync()
		{
			// Returns this same instance once RefreshAsync has repopulated it, so the unfetched
			// and fetched views are one object.
			return RefreshAsync().ContinueAndPropagateExceptions(() => { return (IFetchedProject) this; });
		}

		public Task RefreshAsync()
		{
			return _webAssemblyApi.GetProjectAsync(ProjectId)
				.ContinueAndPropagateExceptions(response =>
				{
					ParseProjectResponse(response);
					return true;
				});
		}

		/// <summary>
		/// The copy takes its destination from ServerUrl and its hash from OutputId; nothing is
		/// created until CreateAsync is called on the result.
		/// </summary>
		public INewProject Duplicate(string transferServerUrl)
		{
			return new NewProject(_webAssemblyApi)
			{
				ProjectCreationParameters = new ExistingProjectProjectCreationRequest()
				{
					ProjectDestination = ServerUrl,
					ProjectFileData = ProjectFileData,
					ProjectFileHash = OutputId,
					ProjectName = ProjectName,
					ProjectTransferServerUrl = transferServerUrl
				}
			};
		}

		/// <summary>
		/// Overwrites every property, including ProjectId. Blank file data becomes null, and
		/// anything else is parsed as JSON. PublishState is matched case-insensitively, and a null
		/// or unknown value makes Enum.Parse throw.
		/// </summary>
		internal void ParseProjectResponse(ProjectResponse projectResponse)
		{
			ProjectId = projectResponse.ProjectId;
			ProjectName = projectResponse.ProjectName;
			ProjectOwner = projectResponse.ProjectOwner;
			ProjectFileId = projectResponse.ProjectFileId;
			DateCreated = projectResponse.DateCreated;
			DateModified = projectResponse.DateModified;
			ProjectUri = projectResponse.ProjectUri;
			ProjectFileData = string.IsNullOrWhiteSpace(projectResponse.ProjectFileData) ? null : JsonConvert.DeserializeObject(projectResponse.ProjectFileData);
			Thumbnail = projectResponse.Thumbnail;
			_eTag = projectResponse.ETag;
			OutputId = projectResponse.OutputId;
			ServerUrl = projectResponse.ServerUrl;
			PublishState = (PublishState)Enum.Parse(typeof(PublishState), projectResponse.PublishState, true);
		}

		/// <summary>
		/// Only name, owner and file data are sent; the other properties are not part of an update.
		/// </summary>
		internal ProjectUpdateRequest ToUpdateRequest()
		{
			return new ProjectUpdateRequest
			{
				ProjectFileData = ProjectFileData,
				ProjectOwner = ProjectOwner,
				ProjectName = ProjectName
			};
		}
	}
}
