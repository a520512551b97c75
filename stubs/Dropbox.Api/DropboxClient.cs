// Stand-in for the Dropbox.Api NuGet package (the Dropbox SDK), which is not served here: only the members that
// Dropbox calls, written from those callers. It talks HTTP with Json.NET to the base URL in
// DropboxApiSettings.BaseUrl, which points at stubs/StandInServer (Dropbox.cs).
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Dropbox.Api.Files;
using Dropbox.Api.Users;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dropbox.Api
{
	/// <summary>Where the API, content and sign-in routes are served: the DROPBOX_API_BASE_URL variable, else the stand-in server's default port.</summary>
	public static class DropboxApiSettings
	{
		public static string BaseUrl { get; set; } = Environment.GetEnvironmentVariable("DROPBOX_API_BASE_URL") ?? "http://127.0.0.1:8080/";
	}

	/// <summary>The error of a request that the server refused; its message is the error summary, such as path/not_found/.</summary>
	public class ApiException : Exception
	{
		public ApiException(string errorSummary)
			: base(errorSummary)
		{
		}
	}

	public class DropboxClient
	{
		private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };
		private readonly string _accessToken;

		public DropboxClient(string oauth2AccessToken)
		{
			_accessToken = oauth2AccessToken;
			Files = new FilesUserRoutes(this);
			Users = new UsersUserRoutes(this);
		}

		public FilesUserRoutes Files { get; }
		public UsersUserRoutes Users { get; }

		/// <summary>An RPC route: the argument goes as the JSON body.</summary>
		internal Task<JObject> Rpc(string route, object arg)
		{
			var content = new StringContent(arg == null ? "null" : JsonConvert.SerializeObject(arg), Encoding.UTF8, "application/json");
			return Send(route, content, null);
		}

		/// <summary>A content route: the argument goes in the Dropbox-API-Arg header, the bytes as the body.</summary>
		internal Task<JObject> Content(string route, object arg, Stream body)
		{
			var content = new StreamContent(body ?? Stream.Null);
			content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
			return Send(route, content, JsonConvert.SerializeObject(arg));
		}

		private async Task<JObject> Send(string route, HttpContent content, string apiArg)
		{
			var request = new HttpRequestMessage(HttpMethod.Post, DropboxApiSettings.BaseUrl.TrimEnd('/') + "/2/" + route) { Content = content };
			request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
			if (apiArg != null)
			{
				request.Headers.Add("Dropbox-API-Arg", apiArg);
			}
			using (var response = await Http.SendAsync(request).ConfigureAwait(false))
			{
				var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
				{
					string summary = text;
					try { summary = (string)JObject.Parse(text)["error_summary"] ?? text; } catch (JsonException) { }
					throw new ApiException(summary);
				}
				return text.Trim().Length == 0 || text.Trim() == "null" ? new JObject() : JObject.Parse(text);
			}
		}
	}

	public enum OAuthResponseType
	{
		Token
	}

	public class OAuth2Response
	{
		internal OAuth2Response(string accessToken, string uid, string state)
		{
			AccessToken = accessToken;
			Uid = uid;
			State = state;
		}

		public string AccessToken { get; }
		public string Uid { get; }
		public string State { get; }
	}

	public static class DropboxOAuth2Helper
	{
		public static Uri GetAuthorizeUri(OAuthResponseType oauthResponseType, string clientId, Uri redirectUri, string state)
		{
			return new Uri(DropboxApiSettings.BaseUrl.TrimEnd('/') + "/oauth2/authorize?response_type=" + oauthResponseType.ToString().ToLowerInvariant()
				+ "&client_id=" + Uri.EscapeDataString(clientId) + "&redirect_uri=" + Uri.EscapeDataString(redirectUri.ToString())
				+ "&state=" + Uri.EscapeDataString(state ?? ""));
		}

		/// <summary>Reads the token flow's redirect fragment; throws ArgumentException when it holds no bearer token.</summary>
		public static OAuth2Response ParseTokenFragment(Uri redirectedUri)
		{
			var fragment = redirectedUri.Fragment;
			if (string.IsNullOrEmpty(fragment))
			{
				throw new ArgumentException("The redirect has no fragment.", nameof(redirectedUri));
			}
			string token = null, uid = null, state = null, tokenType = null;
			foreach (var pair in fragment.Substring(1).Split('&'))
			{
				var parts = pair.Split(new[] { '=' }, 2);
				var value = parts.Length == 2 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : "";
				switch (parts[0])
				{
					case "access_token": token = value; break;
					case "uid": uid = value; break;
					case "state": state = value; break;
					case "token_type": tokenType = value; break;
				}
			}
			if (string.IsNullOrEmpty(token) || !string.Equals(tokenType, "bearer", StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException("The redirect holds no bearer access token.", nameof(redirectedUri));
			}
			return new OAuth2Response(token, uid, state);
		}
	}
}
