/*
 * Exchanges an OAuth authorization code for an access token. GetObsaDexAccessTokenAsync posts an
 * authorization_code grant to the base-class token path, carrying the code, the client credentials
 * and the redirect URI. It checks the response for errors, converts the body into an
 * ObsaDexAccessToken and then drops the stored code. The redirect URI is read from the config
 * once, when the instance is built.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    /// Handles acquiring ObsaDex access token from an auth code.
    /// </summary>
    public class SimpleAccessTokenProvider : AbstractTokenProvider
    {
        protected readonly Uri _redirectUrl;
        protected IRestClient _restClient;
        private string _authCode;

        public SimpleAccessTokenProvider(string authCode, AccessTokenRequestConfig config)
            : base(config)
        {
            _authCode = authCode;
            // The config must carry a RedirectUri, because GetRequest reads its AbsoluteUri on
            // every request and a null value would throw there.
            _redirectUrl = config.RedirectUri;
            _restClient = RestClientFactory.Create(_stsBaseUrl);
        }

        protected Task<ObsaDexAccessToken> GetObsaDexAccessTokenWithAuthCodeAsync(string authCode)
        {
            return _restClient.ExecuteAsync(GetRequest(authCode))
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorsFromResponse(response, null);
                    return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content());
                });
        }

        private RestRequest GetRequest(string authCode)
        {
            var request = new RestRequest(_accessTokenPath, HttpMethod.Post);
            request.AddParameter("code", authCode);
            request.AddParameter("client_id", _clientId);
            request.AddParameter("client_secret", _clientSecret);
            request.AddParameter("grant_type", "authorization_code");
            // AbsoluteUri sends the full escaped form of the URI and throws for a relative Uri, so
            // RedirectUri must be absolute.
            request.AddParameter("redirect_uri", _redirectUrl.AbsoluteUri);
            if (_scopes.Any())
            {
                // The scope is comma-joined, and the field is left out entirely when the list is
                // empty.
                request.AddParameter("scope", string.Join(",", _scopes));
            }
            return request;
        }

        protected override Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync()
        {
            return GetObsaDexAccessTokenWithAuthCodeAsync(_authCode)
                .ContinueAndPropagateExceptions(token =>
                {
                    _authCode = null; // This is an exchange token; the first use of the API will exchange the authcode for the ObsaDexAccessToken, so we no longer need to store the authcode string
                    return token;
                });
        }
    }
}
