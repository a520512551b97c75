using System.IO;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.SystemWrapper
{
	/// <summary>
	/// The file system behind IFile: what the storage client reads when the caller hands in no IFile of its own.
	/// </summary>
	public class FileWrap : IFile
	{
		public Task<bool> ExistsAsync( string filePath )
		{
			return Task.FromResult(File.Exists(filePath));
		}

		public Task<Stream> OpenReadAsync( string filePath )
		{
			return Task.FromResult<Stream>(File.OpenRead(filePath));
		}
	}
}
