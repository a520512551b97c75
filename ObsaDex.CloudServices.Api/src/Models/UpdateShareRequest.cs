/*
 * Request that changes the privacy setting of a shared file identified by FileId.
 */
namespace ObsaDex.CloudServices.Api.Models
{
	public class UpdateShareRequest
	{
		public string FileId { get; set; }

		public string Privacy { get; set; }
	}
}
