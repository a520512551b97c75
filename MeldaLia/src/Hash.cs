/*
 * Computes a file's SHA-1 digest and returns it as uppercase hexadecimal with no separators, 40
 * characters for the 20-byte hash. The file is closed even if hashing throws.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace MeldaLia
{
    public static class Hash
    {
        public static string ComputeSHA1Hash(string fileName)
        {
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                return ComputeHash(fileName, sha1);
            }
        }

        private static string ComputeHash(string fileName, HashAlgorithm hashAlgorithm)
        {
            var file = File.OpenRead(fileName);
            try
            {
                // BitConverter produces pairs such as "0A-1B"; removing the dashes gives "0A1B".
                return BitConverter.ToString(hashAlgorithm.ComputeHash(file)).Replace("-", "");
            }
            finally
            {
                file.Close();
            }
        }
    }
}
