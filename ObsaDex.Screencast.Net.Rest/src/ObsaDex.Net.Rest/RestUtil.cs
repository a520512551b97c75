using System;
using System.Security.Cryptography;
using System.Text;

namespace ObsaDex.Net.Rest
{
    /// <summary>
    /// Hashing and encoding helpers of the REST protocol.
    /// </summary>
    public static class RestUtil
    {
        /// <summary>
        /// Returns the lower-case hex SHA1 digest of the UTF-8 bytes of a string.
        /// </summary>
        public static string ToSha1String(string value)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return ToHex(sha1.ComputeHash(Encoding.UTF8.GetBytes(value)));
            }
        }

        /// <summary>
        /// Returns the lower-case hex MD5 digest of the UTF-8 bytes of a string.
        /// </summary>
        public static string MD5Hash(string value)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(value)));
            }
        }

        /// <summary>
        /// Returns the URL-encoded (RFC 3986) form of a value; null gives an empty string.
        /// </summary>
        public static string EncodeUrlDataString(string value)
        {
            return Uri.EscapeDataString(value ?? string.Empty);
        }

        static string ToHex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
