/*
 * Thin IFileSystem wrapper over System.IO, so code such as the request log writer can be handed a
 * substitute through the dependency container.
 */
using System.IO;

namespace ObsaDex.MobileConnect {
    public class FileSystem : IFileSystem {
        public bool DirectoryExists(string directory) {
            return Directory.Exists(directory);
        }

        public void CreateDirectory(string directory) {
            Directory.CreateDirectory(directory);
        }

        public void AppendAllText(string fullPath, string text) {
            File.AppendAllText(fullPath, text);
        }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file is absent, so callers check
        /// FileExists first.
        /// </summary>
        public long GetFileLength(string fullPath) {
            var fileInfo = new FileInfo(fullPath);
            return fileInfo.Length;
        }

        public void DeleteFile(string fullPath) {
            File.Delete(fullPath);
        }

        public bool FileExists(string fullPath) {
            return File.Exists(fullPath);
        }
    }
}
