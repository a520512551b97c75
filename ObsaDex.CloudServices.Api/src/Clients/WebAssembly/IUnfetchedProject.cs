/*
 * Represents a project known only by its id and editable fields. FetchAsync loads the full
 * IFetchedProject, while updating, deleting and retitling can be called without fetching first.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Clients.WebAssembly
{
	public interface IUnfetchedProject
	{
		string ProjectId { get; }
		string ProjectName { get; set; }
		string ProjectOwner { get; set; }
		object ProjectFileData { get; set; }
		Task ForceUpdateAsync();
		Task DeleteAsync();
		Task<IFetchedProject> FetchAsync();
		Task SetTitleAsync( string newTitle );
	}
}
