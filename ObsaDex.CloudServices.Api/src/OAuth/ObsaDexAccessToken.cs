/*
 * Holds a token issued by the token service, together with its lifetime and account fields;
 * IsExpired compares the current local time against CreationTime plus ExpiresIn seconds.
 */
using System;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public class ObsaDexAccessToken
    {
        // This constructor is needed by RestSharp when deserializing a ObsaDexAccessToken.
        public ObsaDexAccessToken() { }

        public DateTime CreationTime { get; set; }

        public string Scope { get; set; }

        public bool IsExpired()
        {
            // For example, a CreationTime of 12:00:00 with an ExpiresIn of 3600 counts as expired
            // from exactly 13:00:00 onward, and an ExpiresIn of 0 makes the token expired at once.
            return DateTime.Now >= CreationTime.AddSeconds(ExpiresIn);
        }

        // These match property names of STSTokenResponseBody
        public string AccessToken { get; set; }

        public string TokenType { get; set; }

        public int ExpiresIn { get; set; }

        public string RefreshToken { get; set; }

        public string ObsadexId { get; set; }

        public string EmailAddress { get; set; }

        public string DisplayName { get; set; }

        public string IsActivated { get; set; }
    }
}
