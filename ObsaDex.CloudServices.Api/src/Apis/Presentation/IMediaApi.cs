/*
 * Posts a MediaInfo to the service and completes without a result value.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IMediaApi
	{
		Task PostMediaAsync(MediaInfo mediaInfo);
	}
}
