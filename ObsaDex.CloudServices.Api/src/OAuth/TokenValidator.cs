/*
 * Checks an access token by posting it to the STS Validate endpoint. Any JSON response without an
 * error property counts as valid.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public static class TokenValidator
	{
		private static readonly string _validateTokenPath = OAuthConstants.OAuthVersionPath + "Validate";

		public static async Task<bool> IsValid(string accessToken, AccessTokenRequestConfig config)
		{
			var request = new RestRequest(_validateTokenPath, HttpMethod.Post);
			request.AddParameter("access_token", accessToken);
			request.AddParameter("grant_type", "authorization_code");
			request.AddParameter("client_id", config.ClientId);
			request.AddParameter("detail", "false");
			// The raw client secret is not sent; the value is the secret with the access token
			// appended, passed through HashUtils.HashStringWithSHA512.
			request.AddParameter("client_secret", HashUtils.HashStringWithSHA512(config.ClientSecret + accessToken));

			// Scopes are joined with commas, so read and write become "read,write"; with no scopes
			// the parameter is left out.
			if (config.Scopes.Any())
			{
				request.AddParameter("scope", string.Join(",", config.Scopes));
			}

			var response = await RestClientFactory.Create(config.StsBaseUrl).ExecuteAsync(request).ConfigureAwait(false);
			// A body that is not JSON makes JObject.Parse throw rather than return false.
			var responseObject = JObject.Parse(response.Content());
			return responseObject["error"] == null;
		}
	}
}
