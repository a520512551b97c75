/*
 * Hands out storage API instances. Both public getters route to the same private method, so the
 * threading and non-threading variants return the same kind of object. A static instance set
 * through SetObsaDexStorageApi is returned by every later call process-wide, ignoring the
 * credentials passed in, until it is set back to null.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    public static class ApiFactory
    {
        private static IObsaDexStorageApi _apiForTesting;

        public static void SetObsaDexStorageApi(IObsaDexStorageApi api)
        {
            _apiForTesting = api;
        }

        public static IObsaDexStorageApi GetObsaDexStorageApiWithThreading(
            IOauth2AccessTokenProvider accessTokenProvider, string baseUrl)
        {
            return GetObsaDexStorageApi(accessTokenProvider, baseUrl);
        }

        public static IObsaDexStorageApi GetObsaDexStorageApiWithoutThreading(
            IOauth2AccessTokenProvider accessTokenProvider, string baseUrl)
        {
            return GetObsaDexStorageApi(accessTokenProvider, baseUrl);
        }

        private static IObsaDexStorageApi GetObsaDexStorageApi(
            IOauth2AccessTokenProvider accessTokenProvider, string baseUrl)
        {
            if( _apiForTesting != null )
            {
                return _apiForTesting;
            }

            return new ObsaDexStorageApi(accessTokenProvider, baseUrl);
        }
    }
}
