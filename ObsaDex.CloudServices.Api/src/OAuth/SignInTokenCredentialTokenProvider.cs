/*
 * Exchanges a sign-in token for an access token. GetObsaDexAccessTokenAsync posts a signin_token
 * grant form to the base-class token path and checks the response for errors. It then converts the
 * body into an ObsaDexAccessToken and clears the stored sign-in token.
 * GetObsaDexAccessTokenWithSignInTokenAsync takes the token as an argument and is protected, so
 * subclasses can call it with a token other than the stored one.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public class SignInTokenCredentialTokenProvider : AbstractTokenProvider
    {
        protected IRestClient _restClient;
        private string _signInToken;

        public SignInTokenCredentialTokenProvider(string signInToken, AccessTokenRequestConfig config)
            : base(config)
        {
            _signInToken = signInToken;
            _restClient = RestClientFactory.Create(_stsBaseUrl);
        }

        protected Task<ObsaDexAccessToken> GetObsaDexAccessTokenWithSignInTokenAsync(string signInToken)
        {
            return _restClient.ExecuteAsync(GetRequest(signInToken))
                .ContinueAndPropagateExceptions(response =>
                {
                    // Errors are checked before the body is converted, with null as the second
                    // argument where the password grant passes an email.
                    HandleErrorsFromResponse(response, null);
                    return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content());
                });
        }

        private RestRequest GetRequest(string signInToken)
        {
            var request = new RestRequest(_accessTokenPath, HttpMethod.Post);
            request.AddParameter("grant_type", "signin_token");
            request.AddParameter("signin_token", signInToken);
            request.AddParameter("client_id", _clientId);
            // Here client_secret is always sent, whether blank or not.
            request.AddParameter("client_secret", _clientSecret);
            // This follows the same comma-joined scope rule as the other grants: no scope field is
            // sent when the list is empty.
            if (_scopes.Any())
            {
                request.AddParameter("scope", string.Join(",", _scopes));
            }
            return request;
        }

        protected override Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync()
        {
            return GetObsaDexAccessTokenWithSignInTokenAsync(_signInToken)
                .ContinueAndPropagateExceptions(token =>
                {
                    _signInToken = null; // This is an exchange token; the first use of the API will exchange the SignInToken for the ObsaDexAccessToken, so we no longer need to store the SignInToken string
                    return token; 
                });
        }
    }
}
