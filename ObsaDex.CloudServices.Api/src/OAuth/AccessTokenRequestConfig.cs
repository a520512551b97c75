using System;

namespace ObsaDex.CloudServices.Api.OAuth
{
	/// <summary>
	/// What a token provider sends to the STS: the client's id and secret, the STS base URL (without a trailing
	/// slash; OAuthConstants.OAuthVersionPath follows it), the redirect URI of the authorization-code grant and
	/// the scopes asked for.
	/// </summary>
	public class AccessTokenRequestConfig
	{
		public AccessTokenRequestConfig(string clientId, string clientSecret, string stsUrl, Uri redirectUri, string[] scopes)
		{
			ClientId = clientId;
			ClientSecret = clientSecret;
			StsBaseUrl = stsUrl;
			RedirectUri = redirectUri;
			Scopes = scopes ?? new string[0];
		}

		public string ClientId { get; private set; }
		public string ClientSecret { get; private set; }
		public string StsBaseUrl { get; private set; }
		public Uri RedirectUri { get; private set; }
		public string[] Scopes { get; private set; }
	}
}
