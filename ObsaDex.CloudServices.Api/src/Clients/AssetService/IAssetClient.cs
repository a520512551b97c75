/*
 * Asset and collection calls in one client. Compared with IAssetApi and ICollectionApi, it takes
 * plain arguments instead of request objects and splits the optional filter into two overloads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models.AssetService;

namespace ObsaDex.CloudServices.Api.Clients.AssetService
{
	public interface IAssetClient
	{
		Task<List<AssetCollection>> GetAllCollectionsAsync();
		Task CreateCollectionAsync(string name, string title, string description);
		Task DeleteCollectionAsync(string name);
		Task<Asset> GetAssetAsync(string collectionName, string assetKey);
		Task<List<Asset>> GetAssetsInCollectionAsync(string collectionName);
		Task<List<Asset>> GetAssetsInCollectionAsync(string collectionName, string filter);
		/// <summary>
		/// startDate and endDate are non-nullable DateTime values, so both must always be given.
		/// </summary>
		Task<Asset> CreateAssetAsync(String collectionName, string assetName, DateTime startDate, DateTime endDate, string content);
		Task DeleteAssetAsync(string collectionName, string assetKey);
	}
}
