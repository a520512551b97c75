using ObsaDex.Net.Rest;

namespace ObsaDex.Screencast.Net.Rest
{
    /// <summary>
    /// Utility methods for encrypting data with algorithms and hashes
    /// required by the Screencast protocol.
    /// </summary>
    public static class Crypto
    {
        /// <summary>
        /// Hashes strings using SHA1, combined with the secret key.
        /// </summary>
        /// <param name="password">The string to encrypt</param>
        /// <returns>An encrypted string representation of the input</returns>
        public static string Sha1PasswordHash(string password)
        {
            return
                RestUtil.ToSha1String(RestUtil.ToSha1String(password) + RestCall.SecretKey);
        }

        /// <summary>
        /// Encrypts a login name and password string for submission to Screencast
        /// as specified by the user authentication API.
        /// </summary>
        /// <param name="userName">The login name</param>
        /// <param name="password">The login password</param>
        /// <returns>An encrypted string representation of the login information</returns>
        public static string MD5PasswordHash(string userName, string password)
        {
            return RestUtil.MD5Hash(userName + ":Screencast:" + password);
        }
    }
}
