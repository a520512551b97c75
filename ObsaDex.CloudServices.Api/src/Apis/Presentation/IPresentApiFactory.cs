/*
 * Builds the presentation service clients. Every client except IInstanceApi is built from an
 * IOauth2AccessTokenProvider. CreateInstanceApi takes no provider, so server information can be
 * requested without one.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IPresentApiFactory
	{
		IAccountApi CreateAccountApi(IOauth2AccessTokenProvider accessTokenProvider);

		IUserApi CreateUserApi(IOauth2AccessTokenProvider accessTokenProvider);

		IShareApi CreateShareApi(IOauth2AccessTokenProvider accessTokenProvider);
		
		IMediaApi CreateMediaApi(IOauth2AccessTokenProvider accessTokenProvider);
		IEntitlementsApi CreateEntitlementsApi(IOauth2AccessTokenProvider accessTokenProvider);
		IInstanceApi CreateInstanceApi();
		IGroupApi CreateGroupApi(IOauth2AccessTokenProvider accessTokenProvider);
	}
}
