/*
 * Checks a request signature by hashing the request timestamp, wrapped in a built-in secret, with
 * SHA-512. The lowercase hex digest is then compared with the supplied value in constant time. A
 * null or empty signature or timestamp is rejected before any hashing.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ObsaDex.MobileConnect.HttpServer {
    public class CallSignature : ICallSignature {
        private const string _secretKey = @"SIGNING_SECRET_PLACEHOLDER";
        public bool IsValid(string signature, string requestTimestamp) {
            if (string.IsNullOrEmpty(signature) || string.IsNullOrEmpty(requestTimestamp)) {
                return false;
            }
            return FixedTimeEquals(signature, CalculateSignature(requestTimestamp));
        }

        /// <summary>
        /// Visits every character whatever the position of a mismatch, so timing doesn't reveal how
        /// much of the value matched; only a length difference returns early.
        /// </summary>
        private static bool FixedTimeEquals(string left, string right) {
            if (left.Length != right.Length) {
                return false;
            }
            var difference = 0;
            for (var i = 0; i < left.Length; i++) {
                difference |= left[i] ^ right[i];
            }
            return difference == 0;
        }

        private static string CalculateSignature(string requestTimestamp) {
            // The secret appears on both sides of the timestamp, joined by double underscores.
            var dataToSign = string.Format("{0}__{1}__{0}", _secretKey, requestTimestamp);
            using (var sha512 = new SHA512Managed()) {
                var rawSource = Encoding.UTF8.GetBytes(dataToSign);
                // Produces 128 lowercase hex characters from the 64-byte hash, so a signature of
                // any other length or in upper case fails the comparison.
                return BitConverter.ToString(sha512.ComputeHash(rawSource)).Replace("-", string.Empty).ToLower();
            }

        }
    }
}
