/*
 * Builds each API client from one ApiConfig held for the factory's lifetime, so every client it
 * creates uses the same configuration. Each Create call returns a new instance. Callers supply a
 * token provider per client, except for the instance client, which needs no authentication.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    
    public class PresentApiFactory : IPresentApiFactory
    {
        /// <summary>
        /// Set once in the constructor and passed unchanged to every client constructor.
        /// </summary>
        private readonly ApiConfig _config;

        public PresentApiFactory(ApiConfig config)
        {
            _config = config;
        }

        public IUserApi CreateUserApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new UserApi(accessTokenProvider, _config);
        }

        public IAccountApi CreateAccountApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new AccountApi(accessTokenProvider, _config);
        }

        public IShareApi CreateShareApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new ShareApi(accessTokenProvider, _config);
        }

        public IMediaApi CreateMediaApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new MediaApi(accessTokenProvider, _config);
        }

        public IEntitlementsApi CreateEntitlementsApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new EntitlementsApi(accessTokenProvider, _config);
        }

        /// <summary>
        /// Takes no token provider because InstanceApi calls its base with a null provider and
        /// authentication switched off.
        /// </summary>
        public IInstanceApi CreateInstanceApi()
        {
            return new InstanceApi(_config);
        }

        public IGroupApi CreateGroupApi(IOauth2AccessTokenProvider accessTokenProvider)
        {    
            return new GroupApi(accessTokenProvider, _config);        
        }
    }
}
