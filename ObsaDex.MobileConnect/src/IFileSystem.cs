/*
 * Declares the file-system operations the connect code resolves through DependencyContainer, as
 * ReceiveFile does for directories and deletion.
 */
namespace ObsaDex.MobileConnect {
    public interface IFileSystem {
        bool DirectoryExists(string directory);
        void CreateDirectory(string directory);
        void AppendAllText(string fullPath, string text);
        long GetFileLength(string fullPath);
        void DeleteFile(string fullPath);
        bool FileExists(string fullPath);
    }
}
