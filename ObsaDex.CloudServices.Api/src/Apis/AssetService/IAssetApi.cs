/*
 * Asset calls within a named collection: list, fetch by key, create from a request object, and
 * delete by key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models.AssetService;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
	public interface IAssetApi
	{
		/// <summary>
		/// filter defaults to null, so callers may list a collection without giving one.
		/// </summary>
		Task<List<Asset>> GetAssetsInCollectionAsync(string collectionName, string filter = null);
		Task<Asset> GetAssetAsync(string collectionName, string assetKey);
		Task<Asset> CreateAssetAsync(CreateAssetRequest createRequest);
		Task DeleteAssetAsync(string collectionName, string assetKey);
	}
}
