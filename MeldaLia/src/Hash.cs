using System;
using System.IO;
using System.Security.Cryptography;

namespace MeldaLia
{
    public static class Hash
    {
        public static string ComputeSHA1Hash(string fileName)
        {
            string hashString;
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                hashString = ComputeHash(fileName, sha1);
            }
            return hashString;
        }

        private static string ComputeHash(string fileName, HashAlgorithm hashAlgorithm)
        {
            var file = File.OpenRead(fileName);
            try
            {
                return BitConverter.ToString(hashAlgorithm.ComputeHash(file)).Replace("-", "");
            }
            finally
            {
                file.Close();
            }
        }
    }
}
