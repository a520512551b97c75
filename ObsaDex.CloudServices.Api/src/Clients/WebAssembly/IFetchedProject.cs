/*
 * Describes a project already loaded from the service. It exposes read-only server metadata
 * alongside an editable name, owner and file data.
 */
using System;
using System.Net.Http;
using ObsaDex.CloudServices.Api.Apis.WebAssembly;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Clients.WebAssembly
{
	public interface IFetchedProject
	{
		string ProjectId { get; }
		string ProjectName { get; set; }
		string ProjectOwner { get; set; }
		string ProjectFileId { get; }
		DateTime DateCreated { get; }
		DateTime DateModified { get; }
		string ProjectUri { get; }
		object ProjectFileData { get; set; }
		string Thumbnail { get; }
		string OutputId { get; }
		string ServerUrl { get; }
		PublishState PublishState { get; }
		/// <summary>
		/// The mode is chosen with ETagOption, so a caller decides whether an update may overwrite
		/// changes.
		/// </summary>
		Task UpdateAsync( ETagOption etagOption );
		Task SetTitleAsync( string newTitle );
		Task DeleteAsync();
		Task RefreshAsync();
		/// <summary>
		/// Returns an INewProject rather than a fetched project, so the copy is created through its
		/// CreateAsync.
		/// </summary>
		INewProject Duplicate( string transferServerUrl );
	}
}
