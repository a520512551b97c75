/*
 * Builds StorageClient instances that all share one storage base URL. Each client gets its own
 * token provider, plus the multiplexing hint and shared storage id from a config.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    public class StorageClientFactory : IStorageClientFactory
    {
        private readonly string _baseStorageUrl;

        public StorageClientFactory(string baseStorageUrl)
        {
            _baseStorageUrl = baseStorageUrl;
        }

        public IStorageClient Create(IOauth2AccessTokenProvider accessTokenProvider, StorageClientConfig storageClientConfig)
        {
            return new StorageClient(accessTokenProvider, _baseStorageUrl)
            {
                MultiplexingHint = storageClientConfig.MultiplexingHint,
                SharedStorageId = storageClientConfig.SharedStorageId
            };
        }

        /// <summary>
        /// Uses an empty config, which leaves MultiplexingHint and SharedStorageId null on the new
        /// client.
        /// </summary>
        public IStorageClient Create(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return Create(accessTokenProvider, new StorageClientConfig());
        }
    }
}
