/*
 * Request to share a file by id with a title and privacy setting.
 */
namespace ObsaDex.CloudServices.Api.Models
{
	public class CreateShareRequest
	{
		public string FileId { get; set; }

		public string Title { get; set; }

		public string Privacy { get; set; }
	}
}
