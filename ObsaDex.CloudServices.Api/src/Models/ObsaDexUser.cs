/*
 * Plain model of a user: id, email, display name and activation flag.
 */
namespace ObsaDex.CloudServices.Api.Models
{
	public class ObsaDexUser
	{
		public string ObsaDexId { get; set; }
		public string EmailAddress { get; set; }
		public string DisplayName { get; set; }
		public bool IsActivated { get; set; }
	}
}
