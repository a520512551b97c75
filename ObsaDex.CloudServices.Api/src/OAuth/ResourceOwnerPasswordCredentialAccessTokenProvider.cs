/*
 * Exchanges an email and password for an access token. GetObsaDexAccessTokenAsync posts a form
 * built by GetRequest to the token path. The response continuation then checks the response for
 * errors before converting its body into an ObsaDexAccessToken. The credentials are kept for the
 * life of the instance, so each call builds a new request that carries them again.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    /// Handles acquiring an access token using username and password credentials. This is the Resource Owner Password Credential (ROPC) grant method.
    /// </summary>
    public class ResourceOwnerPasswordCredentialAccessTokenProvider : AbstractTokenProvider
    {
        private readonly string _email;
        private readonly string _password;
        internal IRestClient _restClient;

        public ResourceOwnerPasswordCredentialAccessTokenProvider(AccessTokenRequestConfig config, string email, string password)
            : base(config)
        {
            _email = email;
            _password = password;
            _restClient = RestClientFactory.Create(_stsBaseUrl);
        }

        protected override Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync()
        {
            return _restClient.ExecuteAsync(GetRequest())
                .ContinueAndPropagateExceptions(response =>
                {
                    // Error handling runs before conversion, so a failing response surfaces as an
                    // exception instead of its body being parsed as a token; the email is passed
                    // along to that handling.
                    HandleErrorsFromResponse(response, _email); // may throw
                    return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content());
                });
        }

        private RestRequest GetRequest()
        {
            // Every time a request is built, this overwrites the base-class path field with the
            // version path plus "Token", whatever value the field held before.
            _accessTokenPath = OAuthConstants.OAuthVersionPath + "Token";
            var request = new RestRequest(_accessTokenPath, HttpMethod.Post);
            request.AddParameter("client_id", _clientId);
            if (!string.IsNullOrWhiteSpace(_clientSecret))
            {
                request.AddParameter("client_secret", _clientSecret);
            }

            request.AddParameter("username", _email);
            request.AddParameter("password", _password);
            // Scopes are joined with commas, so ["read","write"] becomes "read,write"; an empty
            // list sends no scope parameter at all.
            if (_scopes.Any())
            {
                request.AddParameter("scope", string.Join(",", _scopes));
            }
            request.AddParameter("grant_type", "password");

            return request;
        }
    }
}
