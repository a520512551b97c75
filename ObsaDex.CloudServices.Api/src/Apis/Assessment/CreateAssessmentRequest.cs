/*
 * JSON body for creating an assessment, filled from CreateAssessmentModel by AssessmentApi and
 * sent with POST to "assessment".
 */
namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class CreateAssessmentRequest
    {
        public string StorageMediaId { get; set; }

        public string Title { get; set; }

        public string Email { get; set; }

        public bool GatherViewersIdentity { get; set; }

        public string ShareUrl { get; set; }

        public string EmbedUrl { get; set; }
    }
}
