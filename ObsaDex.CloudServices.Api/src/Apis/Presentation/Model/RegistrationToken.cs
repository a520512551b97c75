using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
    /// <summary>
    /// A token for registering a new user.
    /// </summary>
	public class RegistrationToken
	{
        public string Token { get; set; }

        public string ConsumptionUrl { get; set; }

        public int? MaxUses { get; set; }

        public DateTime? ExpirationDate { get; set; }
	}
}
