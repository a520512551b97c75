/*
 * Quiz calls keyed by assessment id. They fetch the quiz, its responses, an analytics report or a
 * CSV of details as one string. They also create a quiz from a request model, delete it with a
 * keepAnalytics flag, clear its data, or move ownership to another ObsaDexId.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public interface IAssessmentApi
	{
		Task<AssessmentModel> GetAssessmentAsync(string assessmentId);

		Task<AssessmentResponses> GetAssessmentResponsesAsync(string assessmentId);

		Task<AnalyticsReportResponse> GetAnalyticsReportAsync(string id);

		Task<string> GetAssessmentDetailsCsv(string id);

		Task<CreateAssessmentResponseModel> CreateAssessmentAsync(CreateAssessmentModel createAssessmentModel);

		Task<bool> DeleteAssessmentAsync(string assessmentId, bool keepAnalytics);

		Task TransferAssessmentOwnershipAsync(string assessmentId, string newOwnerObsaDexId);

		Task<bool> ClearAssessmentDataAsync(string assessmentId);
	}
}
