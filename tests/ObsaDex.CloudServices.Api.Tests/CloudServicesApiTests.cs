/*
 * Exercises the cloud-services client library against a local `Server` from StandInServer and a
 * `Capture` listener. `Capture` answers every request with a fixed status, body and optional
 * header, and it records each request so the test can inspect it. The tests cover the REST client
 * built by `RestClientFactory`, the OAuth token providers for four grant types, how token-service
 * refusals map to exceptions, `LibraryApi` error and JSON handling, and `WebLinkParser`. Token
 * settings come from `StandInAccount.Config`. Each server or capture is disposed by a `using`
 * block, which closes its listener when the test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.Apis.Library.Ramone;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using RestSharp.Portable;
using StandInServer;
using Xunit;
using static ObsaDex.CloudServices.Api.Tests.StandInAccount;

namespace ObsaDex.CloudServices.Api.Tests
{
	public class CloudServicesApiTests
	{
		[Fact]
		public async Task RestClientSendsTokenAndUserAgentReadsJsonAndSendsPutAndPatchFormFieldsInTheBody()
		{
			using (var server = Server.Start())
			using (var capture = new Capture(200, "{\"answer\":\"ok\"}"))
			{
				// The same provider feeds both the client and the assertion below. The expected
				// bearer header matches only because the provider hands back its cached token, as
				// `TokenProviderObtainsReusesAndRenewsItsToken` checks.
				var provider = new ClientCredentialAccessTokenProvider(Config(server));
				// `"api/v1"` is appended directly to `capture.Url`, so that Url ends with a slash,
				// and the raw urls checked below start with `/api/v1`.
				var client = RestClientFactory.Create(capture.Url + "api/v1", provider);
				// PUT and PATCH must send the parameter as a form body, while GET must put it in
				// the query string.
				foreach (var method in new[] { HttpMethod.Put, new HttpMethod("PATCH"), HttpMethod.Get })
				{
					var request = new RestRequest("files/{id}", method);
					// The space in the id shows that url segments are percent-encoded, becoming
					// `a%20b`.
					request.AddUrlSegment("id", "a b");
					request.AddParameter("chunkIndex", 3);
					var response = await client.ExecuteAsync<Dictionary<string, string>>(request);

					Assert.Equal("ok", response.Data["answer"]);
					// `Capture` keeps every request of the loop, so `Last` is the one just sent.
					var seen = capture.Requests.Last();
					Assert.Equal(method.Method, seen.Method);
					Assert.Equal("Bearer " + (await provider.GetAccessTokenAsync()).AccessToken, seen.Headers["Authorization"]);
					Assert.StartsWith("ObsaDex.CloudServices.Api, Version=", seen.Headers["User-Agent"]);
					Assert.EndsWith(") - " + ClientId, seen.Headers["User-Agent"]);
					// GET expects `/api/v1/files/a%20b?chunkIndex=3`, and PUT and PATCH expect
					// `/api/v1/files/a%20b` with `chunkIndex=3` as the body.
					Assert.Equal(method == HttpMethod.Get ? "/api/v1/files/a%20b?chunkIndex=3" : "/api/v1/files/a%20b", seen.RawUrl);
					Assert.Equal(method == HttpMethod.Get ? "" : "chunkIndex=3", seen.Body);
				}
			}
		}

		/// <summary>
		/// Runs once per grant. Each provider must fetch one token with its grant and return the
		/// same object on a second call. Once that token has expired, it must renew it with
		/// `refresh_token`, which invalidates the old token.
		/// </summary>
		[Theory]
		[InlineData("password")]
		[InlineData("authorization_code")]
		[InlineData("signin_token")]
		[InlineData("client_credentials")]
		public async Task TokenProviderObtainsReusesAndRenewsItsToken(string grant)
		{
			using (var server = Server.Start())
			{
				var sts = server.Service<StandInServer.CloudServices>();
				var user = sts.AddUser("ann@example.com", "pw");
				var config = Config(server);
				IOauth2AccessTokenProvider provider;
				switch (grant)
				{
					case "password":
						provider = new ResourceOwnerPasswordCredentialAccessTokenProvider(config, user.Email, "pw");
						break;
					case "authorization_code":
						provider = new SimpleAccessTokenProvider(sts.IssueAuthorizationCode(user, config.RedirectUri.AbsoluteUri), config);
						break;
					case "signin_token":
						var signedIn = new ResourceOwnerPasswordCredentialAccessTokenProvider(config, user.Email, "pw");
						// The sign-in token is fetched through a password provider, which records
						// its own `"password"` request; clearing the list leaves only the requests
						// made by the sign-in-token provider.
						var signInToken = await new SignInTokenApi(signedIn, config.StsBaseUrl).GetSignInTokenAsync();
						sts.TokenRequests.Clear();
						provider = new SignInTokenCredentialTokenProvider(signInToken.Token, config);
						break;
					default:
						// The client-credentials provider is given the user's id, so the token's
						// `ObsadexId` matches that user.
						provider = new ClientCredentialAccessTokenProvider(config, user.ObsaDexId);
						break;
				}

				var first = await provider.GetAccessTokenAsync();
				Assert.Same(first, await provider.GetAccessTokenAsync());
				Assert.Equal(user.ObsaDexId, first.ObsadexId);
				Assert.Equal(new[] { grant }, sts.TokenRequests);

				// Moves the creation time back by `ExpiresIn` plus one second so the token counts
				// as expired. For example, with `ExpiresIn` 3600 it was created 3601 seconds ago,
				// so the next call triggers a refresh.
				first.CreationTime = DateTime.Now.AddSeconds(-first.ExpiresIn - 1);
				var renewed = await provider.GetAccessTokenAsync();
				Assert.Equal(new[] { grant, "refresh_token" }, sts.TokenRequests);
				Assert.Equal(user.ObsaDexId, renewed.ObsadexId);
				Assert.True(await TokenValidator.IsValid(renewed.AccessToken, config));
				Assert.False(await TokenValidator.IsValid(first.AccessToken, config));
			}
		}

		[Fact]
		public async Task StsRefusalsBecomeTheExceptionsTheCallersCatch()
		{
			// Maps three refusals. A wrong password gives `InvalidCredentialsException`, and a
			// wrong client secret gives `UnauthorizedException`. A client-only token with no user
			// cannot get a sign-in token, which also gives `UnauthorizedException`.
			using (var server = Server.Start())
			{
				var sts = server.Service<StandInServer.CloudServices>();
				var user = sts.AddUser("bob@example.com", "right");
				var config = Config(server);

				await Assert.ThrowsAsync<InvalidCredentialsException>(() =>
					new ResourceOwnerPasswordCredentialAccessTokenProvider(config, user.Email, "wrong").GetAccessTokenAsync());
				await Assert.ThrowsAsync<UnauthorizedException>(() =>
					new ClientCredentialAccessTokenProvider(Config(server, "bad secret")).GetAccessTokenAsync());

				var clientOnly = new ClientCredentialAccessTokenProvider(config);
				await Assert.ThrowsAsync<UnauthorizedException>(() => new SignInTokenApi(clientOnly, config.StsBaseUrl).GetSignInTokenAsync());
			}
		}

		[Fact]
		public async Task ConflictWithoutAnUpdateAuthLinkIsALibraryApiException()
		{
			// The 409 carries a Link header whose rel is `next`, not `update_auth`. `LibraryApi`
			// gets a null token provider because `Capture` checks no authorization.
			using (var capture = new Capture(409, "{\"message\":\"busy\"}", "Link", "<https://auth.example/other>; rel=next"))
			{
				await Assert.ThrowsAsync<LibraryApiException>(() => new LibraryApi(null, new ApiConfig(capture.Url)).GetUserDestinationsAsync());
			}
		}

		[Fact]
		public async Task APublishDetailKeepsThePublishTypeThatTheServiceSent()
		{
			// The service sends Pascal-case property names and the publish type as the string
			// `"Folder"`, which must map to `PublishType.Folder`.
			using (var capture = new Capture(200, "{\"PublishId\":\"p1\",\"Title\":\"Docs\",\"PublishType\":\"Folder\"}"))
			{
				Assert.Equal(PublishType.Folder, (await new LibraryApi(null, new ApiConfig(capture.Url)).GetPublishAsync("library", "p1")).PublishType);
			}
		}

		[Fact]
		public void WebLinkParserReadsSeveralLinksQuotedValuesAndExtendedTitles()
		{
			// The comma and escaped quotes inside the quoted title must not split the links. A
			// quoted rel holding a space yields two relation types. The relative `</other>`
			// resolves against the base uri. The extended `title*` (UTF-8 percent-encoded) is the
			// one read into Title, not the plain title after it.
			var links = WebLinkParser.ParseLinks(new Uri("https://api.example/v1/items/"),
				"<https://a.example/x>; rel=\"next update_auth\"; title=\"a, \\\"b\\\"\", </other>; rel=prev; title*=UTF-8'de'f%C3%BCr; title=plain; type=text/html");

			Assert.Equal(2, links.Count);
			Assert.Equal(new[] { "next", "update_auth" }, links[0].RelationTypes);
			Assert.Equal("a, \"b\"", links[0].Title);
			Assert.Equal(new Uri("https://api.example/other"), links[1].HRef);
			Assert.Equal(new[] { "prev" }, links[1].RelationTypes);
			Assert.Equal("f\u00fcr", links[1].Title);
			Assert.Equal("text/html", links[1].MediaType.FullType);
		}
	}
}
