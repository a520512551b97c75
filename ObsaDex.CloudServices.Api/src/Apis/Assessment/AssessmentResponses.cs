/*
 * Wraps the response groups and filters them by a participant's email or ObsaDex ID, or lists the
 * groups' identifiers.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentResponses
    {
        private readonly List<AssessmentGradeResponseModel> _assessmentResponses;

        public AssessmentResponses(List<AssessmentGradeResponseModel> assessmentResponses)
        {
            _assessmentResponses = assessmentResponses;
        }

        public List<AssessmentInstance> GetResponsesByEmail(string email)
        {
            // A group matches on its first instance only, and then all its instances are returned.
            // Say group A's instances are x then y, and group B's first is y: asking for y returns
            // only B's instances, while asking for x returns both of A's.
            return _assessmentResponses
                .Where(a => a.Instances.Any() && a.Instances.First().Email == email)
                .SelectMany(a => a.Instances)
                .ToList();
        }

        public List<AssessmentInstance> GetResponsesByObsaDexId(string solvofenId)
        {
            return _assessmentResponses
                .Where(a => a.Instances.Any() && a.Instances.First().ObsaDexId == solvofenId)
                .SelectMany(a => a.Instances)
                .ToList();
        }

        public IEnumerable<string> GetIdentifiers()
        {
            return _assessmentResponses
                .Select(assessmentGradeResponseModel => assessmentGradeResponseModel.Identifier)
                .ToList();
        }

    }
}
