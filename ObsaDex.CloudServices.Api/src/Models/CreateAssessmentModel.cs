namespace ObsaDex.CloudServices.Api.Models
{
	public partial class CreateAssessmentModel
	{
		public string StorageMediaId { get; set; }
		public string Title { get; set; }
		public string Email { get; set; }
		/// <summary>
		/// Determines whether the ObsaDex Cloud Service should return a pin code to the user when the quiz is submitted,
		/// or immediately sign the user in.
		/// </summary>
		public bool GatherViewersIdentity { get; set; }
		public string ShareUrl { get; set; }
		public string EmbedUrl { get; set; }
	}
}
