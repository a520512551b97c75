/*
 * Builds AssetApi and CollectionApi instances around one stored ApiConfig. The overloads taking a
 * token provider use the token-provider constructors, and the parameterless ones use the
 * config-only constructors; each call returns a new instance.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    public class AssetApiFactory : IAssetApiFactory
    {
        private readonly ApiConfig _config;

        public AssetApiFactory(ApiConfig config)
        {
            _config = config;
        }

        public IAssetApi CreateAssetApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new AssetApi(accessTokenProvider, _config);
        }

        public ICollectionApi CreateCollectionApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new CollectionApi(accessTokenProvider, _config);
        }

        public IAssetApi CreateAssetApi()
        {
            return new AssetApi(_config);
        }

        public ICollectionApi CreateCollectionApi()
        {
            return new CollectionApi(_config);
        }
    }
}
