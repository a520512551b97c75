/*
 * Issues sign-in tokens, either general or domain-restricted; the restricted form has an overload
 * that takes a session authorization restriction string.
 */
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public interface ISignInTokenApi
	{
		Task<ObsaDexSignInToken> GetSignInTokenAsync();
		Task<ObsaDexSignInToken> GetDomainRestrictedSigninTokenAsync();
		Task<ObsaDexSignInToken> GetDomainRestrictedSigninTokenAsync( string sessionAuthorizationRestriction );
	}
}
