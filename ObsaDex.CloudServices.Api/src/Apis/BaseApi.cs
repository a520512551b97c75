/*
 * Provides shared plumbing for REST API wrappers. Each subclass passes a token provider, a config
 * and a path segment. In return it gets a REST client rooted at the config's base URL joined with
 * that path, built on first read of RestClient unless one was injected earlier. Requests are built
 * through CreateRequest, which defaults to GET.
 */
using System;
using System.Net.Http;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis
{
    public abstract class BaseApi
    {
        protected IOauth2AccessTokenProvider _accessTokenProvider;
        protected ApiConfig _config;
        private readonly string _apiVersionPath;
        private readonly bool _needsAuthentication;
        private IRestClient _restClient;

        protected BaseApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig apiConfig, string apiPath, bool mustBeAuthenticated = true)
        {
            _accessTokenProvider = accessTokenProvider;
            _config = apiConfig;
            _apiVersionPath = apiPath;
            _needsAuthentication = mustBeAuthenticated;
        }

        public virtual IRestClient RestClient
        {
            get
            {
                // Created once on first read and reused afterwards, so later changes to the config
                // do not affect an existing client.
                return _restClient ?? (_restClient = CreateDefaultRestClient());
            }
            set
            {
                if( value == null )
                {
                    throw new ArgumentNullException("value");
                }

                // Once a client exists, whether injected or lazily created by a read, setting
                // another throws, so an injected client must be set before first use.
                if( _restClient != null )
                {
                    throw new InvalidOperationException();
                }

                _restClient = value;
            }
        }

        private IRestClient CreateDefaultRestClient()
        {
            // When authentication is not required, the factory receives null in place of the token
            // provider.
            IOauth2AccessTokenProvider accessTokenProvider = _needsAuthentication ? _accessTokenProvider : null;
            return RestClientFactory.Create(BaseApiUrl, accessTokenProvider);
        }

        internal virtual IRestRequest CreateRequest(string resource, HttpMethod method)
        {
            return new RestRequest(resource, method);
        }

        internal virtual IRestRequest CreateRequest(string resource)
        {
            return this.CreateRequest(resource, HttpMethod.Get);
        }

        private string BaseApiUrl
        {
            get
            {
                // Relative Uri resolution depends on the trailing slash: a base ending "/api/"
                // plus "v2" gives ".../api/v2", while a base ending "/api" gives ".../v2".
                var apiUrl = new Uri(new Uri(_config.BaseUrl), _apiVersionPath);

                return apiUrl.AbsoluteUri;
            }
        }
    }
}
