/*
 * Sends one signed request to the screencast REST service. Host supplies the base URL and prints
 * each response. The API and secret keys are set on RestCall's static properties before the call
 * is built. args[3] selects signinUser with a password hash, an authenticated call made as the
 * user with the as word, or an anonymous call for any other word. The exit code is 0 on success, 1
 * on failure and 2 for the usage text.
 */
using System;
using System.Linq;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Net.Rest;
using RestCall = ObsaDex.Screencast.Net.Rest.RestCall;

namespace Examples
{
	/// <summary>
	/// Signed calls of the screencast REST service (ObsaDex.Screencast.Net.Rest):
	/// <c>screencast &lt;apiUrl&gt; &lt;apiKey&gt; &lt;secretKey&gt; signin &lt;user&gt; &lt;password&gt; [sha1]</c>,
	/// <c>... call &lt;method&gt; [key=value ...]</c> (anonymous) or
	/// <c>... as &lt;authCode|bearerToken&gt; &lt;method&gt; [key=value ...]</c> (as the user; fileData=&lt;path&gt; uploads a file).
	/// </summary>
	public static class ScreencastExample
	{
		private sealed class Host : IRestApiUrlProvider, IRestCallListener
		{
			public string BaseUrl { get; set; }

			public void OnResponse(ObsaDex.Net.Rest.RestCall call, object response) => Console.WriteLine(response);
		}

		public static int Run(string[] args)
		{
			// && binds tighter than ||, so signin and as each need a sixth argument. For example,
			// as token with no method has only five arguments and prints the usage text.
			if (args.Length < 5 || args[3] == "signin" && args.Length < 6 || args[3] == "as" && args.Length < 6)
			{
				Console.WriteLine("usage: screencast <apiUrl> <apiKey> <secretKey> signin <user> <password> [sha1]"
					+ " | call <method> [key=value ...] | as <authCode|bearerToken> <method> [key=value ...]");
				return 2;
			}
			var host = new Host { BaseUrl = args[0] };
			RestCall.ApiKey = args[1];
			RestCall.SecretKey = args[2];
			var asUser = args[3] == "as";
			// In as mode the method follows the token, so as abc listFiles calls listFiles.
			var method = args[3] == "signin" ? "signinUser" : args[asUser ? 5 : 4];
			var call = new RestCall(new RestCallType(method), host, host);
			if (args[3] == "signin")
			{
				call.AddParameter("userName", args[4]);
				// Adding sha1 as the seventh argument hashes only the password with SHA-1.
				// Otherwise the MD5 hash is built from the user name and the password.
				call.AddParameter("passwordHash", args.Length > 6 && args[6] == "sha1"
					? Crypto.Sha1PasswordHash(args[5]) : Crypto.MD5PasswordHash(args[4], args[5]));
			}
			else
			{
				// Splitting into at most two parts keeps any later = signs in the value, so q=a=b
				// sends q with the value a=b. An argument with no = sends an empty value.
				foreach (var pair in args.Skip(asUser ? 6 : 5).Select(a => a.Split(new[] { '=' }, 2)))
				{
					call.AddParameter(pair[0], pair.Length > 1 ? pair[1] : "");
				}
			}
			// The authorization code is set only for as mode and before PerformCall, which signs
			// the call with AsUser.
			if (asUser) call.AuthorizationCode = args[4];
			var ok = call.PerformCall(asUser ? AuthenticationType.AsUser : AuthenticationType.AsAnonymous, ResponseType.Text);
			Console.WriteLine("sent " + method + " with " + string.Join(", ", call.GetParameterKeys()));
			if (!ok) Console.WriteLine("failed: " + call.GetLastErrorMessage());
			return ok ? 0 : 1;
		}
	}
}
