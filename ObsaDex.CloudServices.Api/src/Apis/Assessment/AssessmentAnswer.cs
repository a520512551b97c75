/*
 * Holds the text of one assessment answer in a single settable string.
 */
namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentAnswer
    {
        public string AnswerText { get; set; }
    }
}
