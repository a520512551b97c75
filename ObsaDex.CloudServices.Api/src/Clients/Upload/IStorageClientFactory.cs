/*
 * Builds storage clients tied to an access token provider, with an overload that also takes a
 * StorageClientConfig.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
	public interface IStorageClientFactory
	{
		IStorageClient Create( IOauth2AccessTokenProvider accessTokenProvider );

		IStorageClient Create( IOauth2AccessTokenProvider accessTokenProvider, StorageClientConfig storageClientConfig );
	}
}
