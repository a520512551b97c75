using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.AssetService;
using ObsaDex.CloudServices.Api.Models.AssetService;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.AssetService
{
    /// <summary>
    ///     Client for interacting with the Asset micro-service, that performs such tasks as getting, creating and deleting Assets and Collections.
    /// </summary>
    public class AssetClient : IAssetClient
    {
        private readonly AssetConfig _config;
        private IOauth2AccessTokenProvider _accessTokenProvider;
        private ICollectionApi _collectionApi;
        private IAssetApi _assetApi;
        private IAssetApiFactory _apiFactory;

        /// <summary>
        ///     This instance's instance of IAssetApiFactory.
        ///     If one is not provided via the setter, a manufactured 'new AssetApiFactory();' will be returned.
        /// </summary>
        public IAssetApiFactory ApiFactory
        {
            get
            {
                return _apiFactory ?? (_apiFactory = new AssetApiFactory(GetApiConfig()));
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (_apiFactory != null)
                {
                    throw new InvalidOperationException();
                }
                _apiFactory = value;
            }
        }

        private ApiConfig GetApiConfig()
        {
            return new ApiConfig(_config.BaseAssetUrl);
        }

        /// <summary>
        ///     Constructs a new AssetClient with the given configuration.
        /// </summary>
        /// <param name="config">The client configuration.</param>
        /// <param name="needsAuth">True if the asset API requires authentication (which can be credentials for either site or user authentication), otherwise use false to make unauthenticated requests.</param>
        public AssetClient(AssetConfig config, bool needsAuth = true)
        {
            _config = config;

            if (needsAuth)
            {
                Authenticate();
            }
        }

        #region Collection services
        
        /// <summary>
        ///     Gets the asynchronous result of getting all the collections from the server.
        /// </summary>
        /// <exception cref="ApiBaseException">Thrown by the API connection if user is unauthorized</exception>
        /// <returns>The Asynchronous Task object to retrieve all the Collections in Asset service.</returns>
        public Task<List<AssetCollection>> GetAllCollectionsAsync()
        {
            CreateApisIfNeeded();
            return _collectionApi.GetAllCollectionsAsync();
        }

        /// <summary>
        ///     Creates a given collection with a specified name and description.
        /// </summary>
        /// <param name="name">The name of the collection to create.</param>
        /// <param name="title">The title to give the collection to create.</param>
        /// <param name="description">The description for the collection to create.</param>
        /// <exception cref="ApiBaseException">Thrown by the API connection if user is unauthorized</exception>
        /// <returns>The Asynchronous Task object to create the collection with the parameters in the asset service. </returns>
        public Task CreateCollectionAsync(string name, string title, string description)
        {
            VerifyAuthenticated();
            CreateApisIfNeeded();
            var collectionRequest = new CreateCollectionRequest
            {
                Name = name,
                Title = title,
                Description = description,
            };
            return _collectionApi.CreateCollectionAsync(collectionRequest);
        }

        /// <summary>
        ///     Deletes the collection with a specified name.
        /// </summary>
        /// <param name="name">The name of the collection to delete.</param>
        /// <exception cref="ApiBaseException">Thrown by the API connection if user is unauthorized</exception>
        /// <returns>The Asynchronous Task object to delete the collection with the given name from the Asset service.</returns>
        public Task DeleteCollectionAsync(string name)
        {
            VerifyAuthenticated();
            CreateApisIfNeeded();
            return _collectionApi.DeleteCollectionAsync(name);
        }

        #endregion

        #region Asset services
        
        /// <summary>
        ///     Gets the asynchronous result from getting a given Asset, within a given Collection.
        /// </summary>
        /// <param name="collectionName">The name of the collection where the Asset you are getting can be found.</param>
        /// <param name="assetKey">The key that identifies the Asset to get.</param>
        /// <exception cref="ApiBaseException">Thrown by the API connection if user is unauthorized</exception>
        /// <returns>The Asynchronous Task object to retrieve the asset from the asset service.</returns>
        public Task<Asset> GetAssetAsync(string collectionName, string assetKey)
        {
            CreateApisIfNeeded();
            return _assetApi.GetAssetAsync(collectionName, assetKey);
        }

        /// <summary>
        ///     Gets the asynchronous result from getting all assets, from a given collection.
        /// </summary>
        /// <param name="collectionName">The name of the collection for the assets you are looking for.</param>
        /// <exception cref="ApiBaseException">Thrown by the API connection if user is unauthorized</exception>
        /// <returns>The Asynchronous Task object to retrieve all the assets in a given collection from the asset service.</returns>
        public Task<List<Asset>> GetAssetsInCollectionAsync(string collectionName)
        {
            CreateApisIfNeeded();
            return _assetApi.GetAssetsInCollectionAsync(collectionName, null);
        }

        /// <summary>
        ///     Gets the asynchronous result from getting all assets, from a given collection, filtered by the passed in filter.
        /// </summary>
        /// <param name="collectionName">The name of the collection for the assets you are looking for.</param>
        /// <param name="filter">The optional filter to apply to narrow down the collection returned.</param>
        /// <exception cref="ApiBaseException">Thrown by the API connection if user is unauthorized</exception>
        /// <returns>The Asynchronous Task object to retrieve all the assets in a given collection from the asset service.</returns>
        public Task<List<Asset>> GetAssetsInCollectionAsync(string collectionName, string filter)
        {
            CreateApisIfNeeded();
            return _assetApi.GetAssetsInCollectionAsync(collectionName, filter);
        }

        /// <summary>
        ///     Creates a given asset with a specified content string, name and start and end dates.
        /// </summary>
        /// <param name="collectionName">The name of the collection for the asset you want to create.</param>
        /// <param name="assetName">The name for the asset you want to create.</param>
        /// <param name="startDate">The start date for the asset you want to create.</param>
        /// <param name="endDate">The end date for the asset you want to create.</param>
        /// <param name="content">The content contained in the new asset.</param>
        /// <returns>The asynchronous Task object to create the asset in the Asset service.</returns>
        public Task<Asset> CreateAssetAsync(string collectionName, string assetName, DateTime startDate, DateTime endDate, string content)
        {
            VerifyAuthenticated();
            CreateApisIfNeeded();
            var req = new CreateAssetRequest
            {
                CollectionName = collectionName,
                Name = assetName,
                IsTextContent = true,
                StartDate = startDate,
                EndDate = endDate,
                Content = content
            };
            return _assetApi.CreateAssetAsync(req);
        }

        /// <summary>
        ///     Deletes the asset with the given name from the collection with the given name.
        /// </summary>
        /// <param name="collectionName">The name of the collection in which the asset can be found.</param>
        /// <param name="assetKey">The key that identifies the asset you want to delete in the coleection.</param>
        /// <exception cref="ApiBaseException">Thrown by the API connection if user is unauthorized</exception>
        /// <returns>The asynchronous Task object to delete an asset in a collection from the Asset service.</returns>
        public Task DeleteAssetAsync(string collectionName, string assetKey)
        {
            VerifyAuthenticated();
            CreateApisIfNeeded();
            return _assetApi.DeleteAssetAsync(collectionName, assetKey);
        }

        #endregion

        #region private methods

        private void Authenticate()
        {
            AccessTokenRequestConfig config = GetAccessTokenRequestConfig();
            _accessTokenProvider = new ClientCredentialAccessTokenProvider(config);
        }

        private void CreateApisIfNeeded()
        {
            if (_collectionApi == null)
            {
                if (_accessTokenProvider == null)
                {
                    _collectionApi = ApiFactory.CreateCollectionApi();
                }
                else
                {
                    _collectionApi = ApiFactory.CreateCollectionApi(_accessTokenProvider);
                }
            }

            if (_assetApi == null)
            {
                if (_accessTokenProvider == null)
                {
                    _assetApi = ApiFactory.CreateAssetApi();
                }
                else
                {
                    _assetApi = ApiFactory.CreateAssetApi(_accessTokenProvider);
                }
            }
        }

        private AccessTokenRequestConfig GetAccessTokenRequestConfig()
        {
            return new AccessTokenRequestConfig(_config.ClientId, _config.ClientSecret, _config.StsUrl, _config.RedirectUri, new[] { _config.Scope });
        }
        
        private void VerifyAuthenticated()
        {
            if (_accessTokenProvider == null)
            {
                throw new AssetClientException("You are not authenticated.");
            }
        }

        #endregion
    }
}
