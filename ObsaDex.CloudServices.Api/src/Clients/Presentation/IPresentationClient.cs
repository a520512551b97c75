using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.Clients.WebAssembly;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
	public interface IPresentationClient
	{
		/// <summary>
		/// Makes subsequent API calls use the user by the provided email.
		/// </summary>
		/// <param name="email">The login email of the user.</param>
		/// <param name="password">The login password of the user.</param>
		void ConfigureUser( string email, string password );

		/// <summary>
		/// Makes subsequent API calls use the user by the provided id.
		/// </summary>
		/// <param name="obsaDexId">The id of the user.</param>
		void ConfigureUser( string obsaDexId );
		Task<PresentProfile> ValidateUserAndGetProfileAsync();
		Task<RegistrationToken> GetRegistrationTokenAsync();
		Task<RegistrationToken> GetRegistrationTokenAsync( TimeSpan validFor );
		Task<RegistrationToken> GetRegistrationTokenAsync( uint maxUses );
		Task<RegistrationToken> GetRegistrationTokenAsync( TimeSpan validFor, uint maxUses );
		Task<PresentationUpload> CreatePresentationAsync( string videoTitle, string privacy );
		Task<PresentationUpload> CreatePresentationDefaultPrivacyAsync( string videoTitle );
		Task<PresentationUpload> GetPresentationAsync( string hash );
		Task DeletePresentationAsync( string hash );
		Task<IDictionary<string, string>> GetEntitlementsAsync( string[] whichEntitlements );
	}
}
