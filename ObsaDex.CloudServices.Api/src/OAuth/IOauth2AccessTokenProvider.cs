/*
 * Supplies a client id and asynchronously obtains access tokens for the storage clients that
 * factories build.
 */
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public interface IOauth2AccessTokenProvider
	{
		string ClientId { get; }
		Task<ObsaDexAccessToken> GetAccessTokenAsync();
	}
}
