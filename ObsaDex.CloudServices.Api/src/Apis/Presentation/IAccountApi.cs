/*
 * Requests a RegistrationToken. The overloads let the caller omit or give a validity TimeSpan and
 * a maximum use count, in any combination of the two.
 */
using System;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	public interface IAccountApi
	{
		Task<RegistrationToken> GetRegistrationTokenAsync();

		Task<RegistrationToken> GetRegistrationTokenAsync(TimeSpan validFor);

		Task<RegistrationToken> GetRegistrationTokenAsync(uint maxUses);

		Task<RegistrationToken> GetRegistrationTokenAsync(TimeSpan validFor, uint maxUses);
	}
}
