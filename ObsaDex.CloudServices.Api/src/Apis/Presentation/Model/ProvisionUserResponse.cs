/*
 * Provisioning reply whose ObsaDexId names the user that EnsureUserIsProvisionedAsync returns.
 */
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	[DataContract]
	public class ProvisionUserResponse
	{
		[DataMember(Name = "obsaDexId")]
		public string ObsaDexId { get; set; }
	}
}
