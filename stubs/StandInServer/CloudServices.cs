// Stand-in for the vendor's cloud services that ObsaDex.CloudServices.Api calls. This file holds the sign-in service (STS): the OAuth
// token endpoint, SignInToken and Validate, issuing and checking its own tokens; it keeps everything in memory.
//
// How to add routes: write another file CloudServices.<Area>.cs holding `public partial class CloudServices`
// with private methods such as
//     [Route("GET", "^/api/v1/things/(?<id>[^/]+)$")]
//     private void GetThing(HttpListenerContext context, Match match) { ... match.Groups["id"].Value ... }
// Handle finds every [Route] method of the class by reflection and calls the first whose HTTP method and path
// regex (matched against the URL's absolute path) fit; calls run one at a time, so plain fields can hold the
// state. Answer with Server.Json/Text/Bytes. TokenOf(context) gives the CloudToken of the request's bearer
// token (null when missing, unknown or expired), UserOf(context) its user (null for a client-only token),
// Authorized(context, out token) answers 401 itself when there is none; Users and UserById find users.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace StandInServer
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class RouteAttribute : Attribute
	{
		public RouteAttribute(string method, string pattern)
		{
			Method = method;
			Pattern = new Regex(pattern, RegexOptions.IgnoreCase);
		}

		public string Method { get; }
		public Regex Pattern { get; }
	}

	public class CloudUser
	{
		public string ObsaDexId { get; set; }
		public string Email { get; set; }
		public string Password { get; set; }
		public string DisplayName { get; set; }
	}

	public class CloudToken
	{
		public string AccessToken { get; set; }
		public string RefreshToken { get; set; }
		public string ClientId { get; set; }
		public CloudUser User { get; set; }
		public string Scope { get; set; }
		public DateTime Expires { get; set; }
	}

	public partial class CloudServices : IService
	{
		public const string OAuthPath = "/oauth/v1/";
		private readonly object _lock = new object();
		private readonly List<KeyValuePair<RouteAttribute, MethodInfo>> _routes;
		private readonly Dictionary<string, string> _clients = new Dictionary<string, string>();
		private readonly Dictionary<string, CloudToken> _tokens = new Dictionary<string, CloudToken>();
		private readonly Dictionary<string, CloudToken> _refreshTokens = new Dictionary<string, CloudToken>();
		private readonly Dictionary<string, KeyValuePair<CloudUser, string>> _codes = new Dictionary<string, KeyValuePair<CloudUser, string>>();
		private readonly Dictionary<string, CloudUser> _signInTokens = new Dictionary<string, CloudUser>();

		public CloudServices()
		{
			_routes = GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
				.SelectMany(m => m.GetCustomAttributes<RouteAttribute>().Select(r => new KeyValuePair<RouteAttribute, MethodInfo>(r, m)))
				.ToList();
			AddClient("stand-in-client", "stand-in-secret");
			AddUser("user@example.com", "password", "Stand-in User");
		}

		public List<CloudUser> Users { get; } = new List<CloudUser>();
		/// <summary>The grant_type of every token request, in order.</summary>
		public List<string> TokenRequests { get; } = new List<string>();
		/// <summary>Lifetime of the access tokens issued.</summary>
		private const int TokenLifetimeSeconds = 3600;

		public bool Handle(HttpListenerContext context, Server server)
		{
			var path = context.Request.Url.AbsolutePath;
			foreach (var route in _routes)
			{
				Match match;
				if (!string.Equals(route.Key.Method, context.Request.HttpMethod, StringComparison.OrdinalIgnoreCase)
					|| !(match = route.Key.Pattern.Match(path)).Success)
				{
					continue;
				}

				lock (_lock)
				{
					try
					{
						route.Value.Invoke(this, new object[] { context, match });
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
				}

				return true;
			}

			return false;
		}

		public void AddClient(string clientId, string clientSecret)
		{
			lock (_lock) _clients[clientId] = clientSecret;
		}

		public CloudUser AddUser(string email, string password, string displayName = null)
		{
			var user = new CloudUser { ObsaDexId = NewId(), Email = email, Password = password, DisplayName = displayName ?? email };
			lock (_lock) Users.Add(user);
			return user;
		}

		/// <summary>What the sign-in page gives the redirect URI after the user signed in: a one-time code.</summary>
		public string IssueAuthorizationCode(CloudUser user, string redirectUri)
		{
			var code = NewId();
			lock (_lock) _codes[code] = new KeyValuePair<CloudUser, string>(user, redirectUri);
			return code;
		}

		internal CloudUser UserById(string obsaDexId) => Users.FirstOrDefault(u => u.ObsaDexId == obsaDexId);

		internal CloudToken TokenOf(HttpListenerContext context)
		{
			var header = context.Request.Headers["Authorization"] ?? "";
			return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
				&& _tokens.TryGetValue(header.Substring(7).Trim(), out var token) && token.Expires > DateTime.UtcNow ? token : null;
		}

		internal CloudUser UserOf(HttpListenerContext context) => TokenOf(context)?.User;

		internal bool Authorized(HttpListenerContext context, out CloudToken token)
		{
			token = TokenOf(context);
			if (token == null)
			{
				Server.Json(context, 401, new { message = "missing, unknown or expired access token" });
			}

			return token != null;
		}

		internal static NameValueCollection Form(HttpListenerContext context) => HttpUtility.ParseQueryString(Server.BodyText(context));

		private static string NewId() => Guid.NewGuid().ToString("N");

		[Route("POST", "^" + OAuthPath + "Token$")]
		private void Token(HttpListenerContext context, Match match)
		{
			var form = Form(context);
			var grant = form["grant_type"];
			TokenRequests.Add(grant);
			var clientId = form["client_id"] ?? "";
			if (!_clients.TryGetValue(clientId, out var secret) || (form["client_secret"] != secret && !(grant == "password" && form["client_secret"] == null)))
			{
				Error(context, 401, "invalid_client", null, "unknown client or wrong client secret");
				return;
			}

			CloudUser user = null;
			switch (grant)
			{
				case "password":
					user = Users.FirstOrDefault(u => string.Equals(u.Email, form["username"], StringComparison.OrdinalIgnoreCase) && u.Password == form["password"]);
					break;
				case "authorization_code":
					if (form["code"] != null && _codes.TryGetValue(form["code"], out var code) && code.Value == form["redirect_uri"])
					{
						user = code.Key;
						_codes.Remove(form["code"]);
					}
					break;
				case "signin_token":
					if (form["signin_token"] != null && _signInTokens.TryGetValue(form["signin_token"], out user))
					{
						_signInTokens.Remove(form["signin_token"]);
					}
					break;
				case "refresh_token":
					if (form["refresh_token"] != null && _refreshTokens.TryGetValue(form["refresh_token"], out var old) && old.ClientId == clientId)
					{
						_refreshTokens.Remove(form["refresh_token"]);
						_tokens.Remove(old.AccessToken);
						Issue(context, clientId, old.User, old.Scope);
						return;
					}
					break;
				case "client_credentials":
					if (form["obsadex_id"] == null)
					{
						Issue(context, clientId, null, form["scope"]);
						return;
					}
					user = UserById(form["obsadex_id"]);
					break;
				default:
					Error(context, 400, "unsupported_grant_type", null, "grant type " + grant + " is not supported");
					return;
			}

			if (user == null)
			{
				Error(context, 400, "invalid_grant", "invalid_credentials", "the credentials or the code of the " + grant + " grant are not valid");
				return;
			}

			Issue(context, clientId, user, form["scope"]);
		}

		private void Issue(HttpListenerContext context, string clientId, CloudUser user, string scope)
		{
			var token = new CloudToken
			{
				AccessToken = NewId(), RefreshToken = NewId(), ClientId = clientId, User = user, Scope = scope,
				Expires = DateTime.UtcNow.AddSeconds(TokenLifetimeSeconds)
			};
			_tokens[token.AccessToken] = token;
			_refreshTokens[token.RefreshToken] = token;
			Server.Json(context, 200, new
			{
				access_token = token.AccessToken, token_type = "bearer", expires_in = TokenLifetimeSeconds, refresh_token = token.RefreshToken,
				obsadex_id = user?.ObsaDexId, email_address = user?.Email, display_name = user?.DisplayName, is_activated = "true", scope
			});
		}

		private static void Error(HttpListenerContext context, int status, string error, string detail, string description) =>
			Server.Json(context, status, new { error, error_detail = detail, error_description = description });

		[Route("POST", "^" + OAuthPath + "SignInToken$")]
		private void SignInToken(HttpListenerContext context, Match match)
		{
			var user = UserOf(context);
			if (user == null)
			{
				Server.Json(context, 403, new { message = "a user's access token is needed for a sign-in token" });
				return;
			}

			var signInToken = NewId();
			_signInTokens[signInToken] = user;
			Server.Json(context, 201, new { Token = signInToken, Expiration = DateTime.UtcNow.AddMinutes(5) });
		}

		/// <summary>Checks an access token for a client that proves its secret as SHA-512(secret + token).</summary>
		[Route("POST", "^" + OAuthPath + "Validate$")]
		private void Validate(HttpListenerContext context, Match match)
		{
			var form = Form(context);
			var accessToken = form["access_token"] ?? "";
			if (!_clients.TryGetValue(form["client_id"] ?? "", out var secret) || !string.Equals(form["client_secret"], Sha512(secret + accessToken), StringComparison.OrdinalIgnoreCase))
			{
				Error(context, 401, "invalid_client", null, "unknown client or wrong client secret hash");
			}
			else if (!_tokens.TryGetValue(accessToken, out var token) || token.Expires <= DateTime.UtcNow)
			{
				Error(context, 400, "invalid_grant", null, "the access token is unknown or expired");
			}
			else
			{
				Server.Json(context, 200, new { valid = true });
			}
		}

		private static string Sha512(string text)
		{
			using (var sha = SHA512.Create())
			{
				return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
			}
		}
	}
}
