/*
 * Adds the assessment's identity and media type to CreateAssessmentModel.
 */
namespace ObsaDex.CloudServices.Api.Models
{
    public partial class CreateAssessmentModel
    {
        public ObsaDexIdentity Identity { get; set; }

        public string MediaType { get; set; }
    }
}
