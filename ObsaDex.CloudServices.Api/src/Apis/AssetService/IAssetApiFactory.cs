/*
 * Builds asset and collection clients, either from a caller-supplied OAuth2 access token provider
 * or through the parameterless overloads.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
	public interface IAssetApiFactory
	{
		IAssetApi CreateAssetApi(IOauth2AccessTokenProvider accessTokenProvider);
		ICollectionApi CreateCollectionApi(IOauth2AccessTokenProvider accessTokenProvider);
		IAssetApi CreateAssetApi();
		ICollectionApi CreateCollectionApi();
	}
}
