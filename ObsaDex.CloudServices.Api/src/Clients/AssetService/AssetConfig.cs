using System;

namespace ObsaDex.CloudServices.Api.Clients.AssetService
{
    public class AssetConfig : BaseClientConfig
    {
        /// <summary>
        ///     The URL to which the client will be redirect after successfully authenticating. This is required for authenticating a client as a user.
        /// </summary>
        public Uri RedirectUri { get; private set; }

        /// <summary>
        ///     The path to the Asset Api Service location for remote usage.
        /// </summary>
        public string BaseAssetUrl { get; private set; }

        /// <summary>
        ///     The scope of requests that should be made when the client is authenticating as a site. This is required for authenticating a client as a site.
        /// </summary>
        public string Scope { get; private set; }

        public AssetConfig(string baseAssetUrl, string clientId, string clientSecret, Uri redirectUri, string stsUrl, string scope)
            : this(clientId, clientSecret, redirectUri, stsUrl, scope)
        {
            BaseAssetUrl = baseAssetUrl;
        }

        /// <summary>
        ///     Constructs a new AssetClient Configuration with a specified client id, client secret, redirect URI, stsUrl and scope.
        /// </summary>
        /// <param name="clientId">
        ///     The `Client ID` provided when registering the client.
        /// </param>
        /// <param name="clientSecret">
        ///     The `Client Secret` provided when registering the client.
        /// </param>
        /// <param name="redirectUri">
        ///     The redirect URI the client should use when 
        ///     authenticating the user. This is only required when 
        ///     authenticating the client as a user.
        /// </param>
        /// <param name="stsUrl">The URL through the client should authenticate with STS.</param>
        /// <param name="scope">
        ///     The scope of requests that should be made when the client
        ///     is authenticating as a site. This is required when 
        ///     authenticating the client as a site.
        /// </param>
        public AssetConfig(string clientId, string clientSecret, Uri redirectUri, string stsUrl, string scope)
            : base(clientId, clientSecret, stsUrl)
        {
            BaseAssetUrl = ApiUrls.AssetBaseUrl;
            RedirectUri = redirectUri;
            Scope = scope;
        }
        
        /// <summary>
        ///     Constructs a new AssetClient Configuration with this registered client.
        ///     ENSURE you pass in the `asset-api` scope to the AssetClient if you need to authenticate using
        ///     this client.
        /// </summary>
        /// <param name="baseAssetUrl">The URL to the AssetService API</param>
        public AssetConfig(string baseAssetUrl)
            :this(null, null, null, null, null)
        {
            BaseAssetUrl = baseAssetUrl;
        }

        /// <summary>
        ///     Constructs a new AssetConfig with the registered client.
        ///     ENSURE you pass in the `asset-api` scope to the AssetClient if you need to authenticate using
        ///     this client.
        /// </summary>
        public AssetConfig()
            : this(null, null, null, null, null)
        {
            BaseAssetUrl = ApiUrls.AssetBaseUrl;
        }
    }
}
