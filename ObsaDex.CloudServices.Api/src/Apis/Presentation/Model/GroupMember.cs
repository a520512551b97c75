/*
 * Settable record for one member of a group and their role.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	public class GroupMember
	{
		public string Id { get; set; }

		public string ObsaDexId { get; set; }

		public string EmailAddress { get; set; }

		public string Role { get; set; }
	}
}
