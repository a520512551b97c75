/*
 * Abstracts file existence checks and opening files for reading, so uploads by path can use a
 * substitute.
 */
using System.IO;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.SystemWrapper
{
	public interface IFile
	{
		Task<bool> ExistsAsync( string filePath );
		Task<Stream> OpenReadAsync( string filePath );
	}
}
