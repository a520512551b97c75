/*
 * JSON body posted by both UserApi provisioning calls: one fills only ObsaDexId, the other
 * EmailAddress and DisplayName.
 */
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	[DataContract]
	public class ProvisionUserRequest
	{
		[DataMember(Name = "obsaDexId")]
		public string ObsaDexId { get; set; }

		[DataMember(Name = "emailAddress")]
		public string EmailAddress { get; set; }

		[DataMember(Name = "displayName")]
		public string DisplayName { get; set; }

		/// <summary>
		/// The text lists EmailAddress and DisplayName but not ObsaDexId.
		/// </summary>
		public override string ToString()
		{
			return string.Format("ProvisionUserRequest[ EmailAddress = '{0}', DisplayName = '{1}'", EmailAddress, DisplayName);
		}
	}
}
