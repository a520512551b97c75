/*
 * Declares ObsaDexIdentity, a model with no members, carried as CreateAssessmentModel.Identity.
 */
namespace ObsaDex.CloudServices.Api.Models
{
    public class ObsaDexIdentity
    {
    }
}
