/*
 * Calls the token service's SignInToken endpoint and also acts as a request authenticator. Both
 * public getters post to the same path and differ only in the domain-restriction form fields. Each
 * passes the response to HandleErrorsFromResponse before returning the deserialized sign-in token.
 * Authenticate adds a bearer header to any outgoing request that has no Authorization parameter
 * yet, asking the access-token provider for a token on each such request. The same provider object
 * is also handed to RestClientFactory when the client for this class's own calls is built.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using RestSharp.Portable.Authenticators;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public class SignInTokenApi : ISignInTokenApi, IAsyncAuthenticator
    {
        private const string SignInTokenPath = "SignInToken";
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        private readonly IRestClient _restClient;
       
		public SignInTokenApi(IOauth2AccessTokenProvider accesstokenProvider, string stsBaseUrl)
        {
            _accessTokenProvider = accesstokenProvider;
            _restClient = RestClientFactory.Create(stsBaseUrl + OAuthConstants.OAuthVersionPath, accesstokenProvider);
        }

        public Task<ObsaDexSignInToken> GetSignInTokenAsync()
        {
            var request = new RestRequest { Resource = SignInTokenPath, Method = HttpMethod.Post };
            return _restClient.ExecuteAsync<ObsaDexSignInToken>(request)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorsFromResponse(response); // may throw
                    return response.Data;
                });
        }

        public Task<ObsaDexSignInToken> GetDomainRestrictedSigninTokenAsync()
        {
            // Passing an empty string leaves the restriction parameter out, because the overload
            // skips blank and whitespace values.
            return GetDomainRestrictedSigninTokenAsync(string.Empty);
        }

        public Task<ObsaDexSignInToken> GetDomainRestrictedSigninTokenAsync(string sessionAuthorizationRestriction)
        {
            var request = new RestRequest { Resource = SignInTokenPath, Method = HttpMethod.Post };
            request.AddParameter("domain_restricted_session", "true");
            if (!string.IsNullOrWhiteSpace(sessionAuthorizationRestriction))
            {
                request.AddParameter("session_authorization_restriction", sessionAuthorizationRestriction);
            }

            return _restClient.ExecuteAsync<ObsaDexSignInToken>(request)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorsFromResponse(response); // may throw
                    return response.Data;
                });
        }

        protected static void HandleErrorsFromResponse(IRestResponse response)
        {
            // Forbidden is checked first so that it maps to UnauthorizedException. Any other
            // status except 201 Created, including 200 OK, then raises
            // UnexpectedServerResponseException, which carries the response.
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                throw new UnauthorizedException("Server returned a forbidden status code to SignInToken call.");
            }

            if (response.StatusCode != HttpStatusCode.Created)
            {
                throw new UnexpectedServerResponseException(
                    $"Server returned unexpected status code of {response.StatusCode} to SignInToken call.", response);
            }
        }

        public async Task Authenticate(IRestClient client, IRestRequest request)
        {
            // With no provider, requests pass through with no header added.
            if (_accessTokenProvider == null)
            {
                return;
            }

            // The name match ignores case and skips unnamed parameters, so an existing
            // "authorization" parameter set by the caller is kept as is and no token is requested.
            var hasAuthenticationHeader = request.Parameters.Any(p => !string.IsNullOrWhiteSpace(p.Name) && p.Name.Equals("Authorization", StringComparison.OrdinalIgnoreCase));
            if (!hasAuthenticationHeader)
            {
                var token = await _accessTokenProvider.GetAccessTokenAsync().ConfigureAwait(false);
                request.AddHeader("Authorization", "Bearer " + token.AccessToken);
            }
        }
    }
}
