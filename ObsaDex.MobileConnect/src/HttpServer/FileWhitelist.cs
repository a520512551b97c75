/*
 * Accepts a file name only when its extension is one of a fixed set of image and video types.
 */
using System;
using System.IO;
using System.Linq;

namespace ObsaDex.MobileConnect.HttpServer {
    public class FileWhitelist : IFileWhitelist {
        private static readonly string[] _validFileTypes = GetValidFileTypes();

        private static string[] GetValidFileTypes() {
            return new[] { ".jpg", ".jpeg", ".png", ".mov", ".mp4", ".m4v" };
        }
        
		public bool IsValid(string fileName) {
            if (string.IsNullOrEmpty(fileName)) {
                return false;
            }
            // Lowercasing makes the match case-insensitive; a name without an extension yields an
            // empty string and is rejected.
            var extension = Path.GetExtension(fileName).ToLower();
            return _validFileTypes.Any(ext => ext == extension);
		}
	}
}
