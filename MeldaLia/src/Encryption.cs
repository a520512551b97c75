using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MeldaLia
{
    public static class Encryption
    {
        private static readonly byte[] _salt = Encoding.ASCII.GetBytes("MeldaLia.Encryption");

        /// <summary>
        /// Encrypt a string with AES, the key derived from the shared secret; the result is the IV and the cipher text as base64.
        /// </summary>
        public static string EncryptStringAES(string plainText, string sharedSecret)
        {
            using (var aes = CreateAes(sharedSecret))
            using (var stream = new MemoryStream())
            {
                stream.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Decrypt a string made by EncryptStringAES with the same shared secret.
        /// </summary>
        public static string DecryptStringAES(string cipherText, string sharedSecret)
        {
            var bytes = Convert.FromBase64String(cipherText);
            using (var aes = CreateAes(sharedSecret))
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(bytes, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, iv.Length, bytes.Length - iv.Length));
                }
            }
        }

        private static Aes CreateAes(string sharedSecret)
        {
            var aes = Aes.Create();
            using (var key = new Rfc2898DeriveBytes(sharedSecret ?? string.Empty, _salt))
            {
                aes.Key = key.GetBytes(aes.KeySize / 8);
            }
            return aes;
        }
    }
}
