/*
 * Holds the client id, secret and callback the tests sign in with, and builds an
 * `AccessTokenRequestConfig` for a given `Server`. `Config` trims a trailing slash from
 * `server.BaseUrl` and takes an optional secret, which lets a test make client authentication
 * fail. `SignIn` wraps that config in a password-grant provider with default credentials.
 */
using System;
using ObsaDex.CloudServices.Api.OAuth;
using StandInServer;

namespace ObsaDex.CloudServices.Api.Tests
{
	/// <summary>The stand-in's demo client app and user, as the tests sign in with them.</summary>
	internal static class StandInAccount
	{
		public const string ClientId = "stand-in-client";
		public const string ClientSecret = "stand-in-secret";
		public static readonly Uri Callback = new Uri("http://127.0.0.1/callback");

		public static AccessTokenRequestConfig Config(Server server, string secret = ClientSecret) =>
			new AccessTokenRequestConfig(ClientId, secret, server.BaseUrl.TrimEnd('/'), Callback, new[] { ApiScopes.StsDefaultScope });

		public static IOauth2AccessTokenProvider SignIn(Server server, string email = "user@example.com", string password = "password") =>
			new ResourceOwnerPasswordCredentialAccessTokenProvider(Config(server), email, password);
	}
}
