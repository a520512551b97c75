/*
 * Caches one OAuth access token per provider instance and, on each GetAccessTokenAsync call,
 * reuses it, refreshes it or has the subclass fetch a new one. A refresh posts a refresh_token
 * grant through an STS client created on first use. HandleErrorsFromResponse is protected, so
 * subclasses can pass their own STS answers through it as well. It throws according to the status
 * and the body's error fields before the body is converted to an ObsaDexAccessToken.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
	/// <summary>
	/// Base of the providers of one OAuth 2.0 grant: the subclass obtains the first token; this class keeps it
	/// and, once it has expired, renews it with its refresh token (or obtains a new one when it has none).
	/// </summary>
	public abstract class AbstractTokenProvider : IOauth2AccessTokenProvider
	{
		protected readonly string _stsBaseUrl;
		protected readonly string _clientId;
		protected readonly string _clientSecret;
		protected readonly string[] _scopes;
		/// <summary>
		/// Relative to the STS base URL, so it resolves to /oauth/v1/Token; it is protected and
		/// writable, so a subclass may point it elsewhere.
		/// </summary>
		protected string _accessTokenPath = OAuthConstants.OAuthVersionPath + "Token";
		private ObsaDexAccessToken _accessToken;
		/// <summary>
		/// Created on the first refresh and reused for every later one.
		/// </summary>
		private IRestClient _refreshClient;

		protected AbstractTokenProvider(AccessTokenRequestConfig config)
		{
			_stsBaseUrl = config.StsBaseUrl;
			_clientId = config.ClientId;
			_clientSecret = config.ClientSecret;
			_scopes = config.Scopes;
		}

		public string ClientId
		{
			get { return _clientId; }
		}

		protected abstract Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync();

		public async Task<ObsaDexAccessToken> GetAccessTokenAsync()
		{
			// A missing token, or an expired one with no refresh token to renew it, must be
			// fetched again through the subclass's grant.
			if (_accessToken == null || (_accessToken.IsExpired() && string.IsNullOrEmpty(_accessToken.RefreshToken)))
			{
				_accessToken = await GetObsaDexAccessTokenAsync().ConfigureAwait(false);
			}
			else if (_accessToken.IsExpired())
			{
				_accessToken = await RefreshAccessTokenAsync(_accessToken).ConfigureAwait(false);
			}

			// A token that has not expired comes back untouched, without any STS request.
			return _accessToken;
		}

		private async Task<ObsaDexAccessToken> RefreshAccessTokenAsync(ObsaDexAccessToken expired)
		{
			var request = new RestRequest(_accessTokenPath, HttpMethod.Post);
			request.AddParameter("grant_type", "refresh_token");
			request.AddParameter("refresh_token", expired.RefreshToken);
			request.AddParameter("client_id", _clientId);
			// client_id is always sent, and the secret only when it is not blank.
			if (!string.IsNullOrWhiteSpace(_clientSecret))
			{
				request.AddParameter("client_secret", _clientSecret);
			}

			if (_scopes.Any())
			{
				// Scopes are joined with commas, so {"read","write"} sends scope=read,write; an
				// empty array sends no scope at all.
				request.AddParameter("scope", string.Join(",", _scopes));
			}

			var client = _refreshClient ?? (_refreshClient = RestClientFactory.Create(_stsBaseUrl));
			var response = await client.ExecuteAsync(request).ConfigureAwait(false);
			// The expired token's email is passed so that a refusal names the account in its
			// message.
			HandleErrorsFromResponse(response, expired.EmailAddress);
			return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content());
		}

		/// <summary>
		/// Turns an STS error answer ({"error": "invalid_grant", "error_detail": "invalid_credentials",
		/// "error_description": "..."}) into the exception the callers catch; returns on success.
		/// </summary>
		protected static void HandleErrorsFromResponse(IRestResponse response, string email)
		{
			// Any 2xx status returns at once; any 5xx throws ServiceUnavailableException before
			// the body is read.
			var status = (int)response.StatusCode;
			if (status >= 200 && status < 300)
			{
				return;
			}

			if (status >= 500)
			{
				throw new ServiceUnavailableException(string.Format("The STS answered {0} ({1}).", response.StatusCode, response.StatusDescription));
			}

			// A body that is not JSON leaves body null; both parsed errors are then default(T),
			// and the raw content takes the place of error_description in the message.
			JObject body = null;
			try
			{
				body = JObject.Parse(response.Content());
			}
			catch (Exception)
			{
			}

			var error = ParseError<AccessTokenError>(body, "error");
			var detail = ParseError<AccessTokenErrorDetail>(body, "error_detail");
			var message = string.Format("The STS refused the token request{0}: {1} {2} {3}", email == null ? string.Empty : " for " + email,
				error, detail, body == null ? response.Content() : (string)body["error_description"]);
			// invalid_grant is tested before the 401 check, so a 401 carrying invalid_grant still
			// becomes InvalidCredentialsException.
			if (error == AccessTokenError.InvalidGrant)
			{
				throw new InvalidCredentialsException(message);
			}

			// Anything else falls through to UnexpectedServerResponseException with the response
			// attached.
			if (error == AccessTokenError.InvalidClient || response.StatusCode == HttpStatusCode.Unauthorized)
			{
				throw new UnauthorizedException(message);
			}

			throw new UnexpectedServerResponseException(message, response);
		}

		/// <summary>Reads a snake_case error name such as "invalid_grant" as the enum member InvalidGrant.</summary>
		private static T ParseError<T>(JObject body, string name) where T : struct
		{
			T value;
			var text = body == null ? null : (string)body[name];
			// Underscores are dropped and case is ignored, so "invalid_client" becomes
			// "invalidclient" and matches InvalidClient; a missing field or an unknown name gives
			// default(T).
			return text != null && Enum.TryParse(text.Replace("_", string.Empty), true, out value) ? value : default(T);
		}
	}
}
