using Newtonsoft.Json;
using System;
using System.Linq;

namespace ObsaDex.CloudServices.Api.OAuth {
	public static class ObsaDexAccessTokenHelper {

		/// <summary>
		/// Converts the response body of a token request into a ObsaDexAccessToken instance.
		/// </summary>
		/// <param name="stsTokenResponseBody">The response body of an STS token request.</param>
		/// <returns>A ObsaDexAccessToken instance from the response body.</returns>
		public static ObsaDexAccessToken ConvertFromStsTokenResponseBody(string stsTokenResponseBody )
		{
			dynamic deserializedJson = JsonConvert.DeserializeObject(stsTokenResponseBody);
			if (deserializedJson["error"]!=null) {
				throw new InvalidOperationException(Convert.ToString(deserializedJson["error"]));	
			}

            return new ObsaDexAccessToken {
				CreationTime = DateTime.Now,
				AccessToken = deserializedJson.access_token.ToString(),
                ExpiresIn = deserializedJson.expires_in,
                IsActivated = deserializedJson.is_activated,
                RefreshToken = deserializedJson.refresh_token.ToString(),
                TokenType = deserializedJson.token_type.ToString(),
                ObsadexId = ToStringOrNull(deserializedJson.obsadex_id),
                EmailAddress = ToStringOrNull(deserializedJson.email_address),
                DisplayName = ToStringOrNull(deserializedJson.display_name),
				Scope = ToStringOrNull(deserializedJson.scope)
			};
		}

		private static string ToStringOrNull(dynamic obj) {
			return obj != null ? obj.ToString() : null;
		}
	}
}
