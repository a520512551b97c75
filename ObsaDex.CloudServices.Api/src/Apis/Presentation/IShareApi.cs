/*
 * Create, read, update and delete a share. Every call after creation addresses the share by a hash
 * string.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IShareApi
	{
		Task<ShareResponse> CreateShareAsync(CreateShareRequest shareRequest);

		Task<ShareResponse> GetShareAsync(string hash);

		Task UpdateShareAsync(string hash, UpdateShareRequest shareRequest);

		Task DeleteShareAsync(string hash);
	}
}
