/*
 * Lists, creates and deletes asset collections. Creation takes a request object, and deletion
 * takes only the collection name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models.AssetService;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
	public interface ICollectionApi
	{
		Task<List<AssetCollection>> GetAllCollectionsAsync();
		Task CreateCollectionAsync(CreateCollectionRequest createRequest);
		Task DeleteCollectionAsync(string name);
	}
}
