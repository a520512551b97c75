/*
 * Looks up the named entitlements and returns a string-to-string dictionary for them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IEntitlementsApi
	{
		Task<IDictionary<string, string>> GetEntitlementsAsync(string[] whichEntitlements);
	}
}
