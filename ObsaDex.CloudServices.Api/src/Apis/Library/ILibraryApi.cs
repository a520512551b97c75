/*
 * Works with media library publishing destinations. It lists the user's destinations, removes one,
 * puts a file into one, lists a destination's publishes with an optional folder and paging, reads
 * a single publish, and fetches a Job by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
	public interface ILibraryApi
	{
		/// <summary>
		/// Being a uint, this can never be negative.
		/// </summary>
		uint AssetScaleFactor { get; set; }

		Task<bool> RemoveDestinationAsync(string destinationId);

		Task<List<Destination>> GetUserDestinationsAsync();

		/// <summary>
		/// Both params overloads take different enum arrays, so a call with no arguments binds to
		/// the parameterless overload. A single enum type picks its matching overload, and mixing
		/// actions with types needs the IEnumerable overload below.
		/// </summary>
		Task<List<Destination>> GetUserDestinationsAsync(params DestinationAction[] requiredSupportedActions);

		Task<List<Destination>> GetUserDestinationsAsync(params DestinationType[] destinationTypes);

		Task<List<Destination>> GetUserDestinationsAsync(
			IEnumerable<DestinationAction> requiredSupportedActions,
			IEnumerable<DestinationType> destinationTypes);

		Task<PutFileResponse> PutFileInDestinationAsync(PutFileRequest request);

		Task<PublishListing> ListPublishesAsync(string destinationId);

		Task<PublishListing> ListPublishesAsync(string destinationId, LibraryApiPaginationOption pagination);

		Task<PublishListing> ListPublishesAsync(string destinationId, string folder);

		Task<PublishListing> ListPublishesAsync(string destinationId, string folder, LibraryApiPaginationOption pagination);

		Task<PublishDetail> GetPublishAsync(string destinationId, string publishId);

		Task<Job> GetJobAsync(string jobId);
	}
}
