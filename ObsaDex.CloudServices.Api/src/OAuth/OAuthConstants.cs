using System.Security.Cryptography;
using System.Text;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public static class OAuthConstants
	{
		/// <summary>Path of the STS's OAuth endpoints (Token, SignInToken, Validate) below its base URL.</summary>
		public static readonly string OAuthVersionPath = "/oauth/v1/";
	}

	public static class HashUtils
	{
		/// <summary>The SHA-512 hash of the UTF-8 text, as lower-case hex.</summary>
		public static string HashStringWithSHA512(string text)
		{
			using (var sha = SHA512.Create())
			{
				var hex = new StringBuilder();
				foreach (var b in sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)))
				{
					hex.Append(b.ToString("x2"));
				}

				return hex.ToString();
			}
		}
	}
}
