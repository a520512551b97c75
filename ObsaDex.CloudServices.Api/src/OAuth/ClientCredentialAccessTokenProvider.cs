using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
	/// <summary>
	/// Handles acquiring an access token with the client's own id and secret (the client credentials grant),
	/// acting for the user with the given ObsaDex id when one is given.
	/// </summary>
	public class ClientCredentialAccessTokenProvider : AbstractTokenProvider
	{
		private readonly string _obsaDexId;
		protected IRestClient _restClient;

		public ClientCredentialAccessTokenProvider(AccessTokenRequestConfig config)
			: this(config, null)
		{
		}

		public ClientCredentialAccessTokenProvider(AccessTokenRequestConfig config, string obsaDexId)
			: base(config)
		{
			_obsaDexId = obsaDexId;
			_restClient = RestClientFactory.Create(_stsBaseUrl);
		}

		protected override Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync()
		{
			var request = new RestRequest(_accessTokenPath, HttpMethod.Post);
			request.AddParameter("grant_type", "client_credentials");
			request.AddParameter("client_id", _clientId);
			request.AddParameter("client_secret", _clientSecret);
			if (!string.IsNullOrWhiteSpace(_obsaDexId))
			{
				request.AddParameter("obsadex_id", _obsaDexId);
			}

			if (_scopes.Any())
			{
				request.AddParameter("scope", string.Join(",", _scopes));
			}

			return _restClient.ExecuteAsync(request)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorsFromResponse(response, null);
					return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content());
				});
		}
	}
}
