/*
 * Profile of the calling user, read by UserApi.GetProfileAsync from the Profile endpoint.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	public class PresentProfile
	{
		public string ObsaDexId { get; set; }

		public string EmailAddress { get; set; }

		public string DisplayName { get; set; }

		public bool UserCanCreate { get; set; }
	}
}
