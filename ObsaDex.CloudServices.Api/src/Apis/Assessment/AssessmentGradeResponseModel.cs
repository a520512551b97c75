/*
 * One group from the responses endpoint: an identifier plus the attempts recorded under it.
 */
namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    using System.Collections.Generic;

    public class AssessmentGradeResponseModel
    {
        public string Identifier { get; set; }

        public List<AssessmentInstance> Instances { get; set; }
    }
}
