/*
 * One participant's attempt inside a response group, with identity fields, a numeric grade and
 * start and finish times; AssessmentResponses filters these by Email or ObsaDexId.
 */
namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    using System;

    public class AssessmentInstance
    {
        public string ObsaDexId { get; set; }

        public string Email { get; set; }

        public string DisplayName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public double Grade { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime QuizFinishTime { get; set; }
    }
}
