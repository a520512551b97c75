/*
 * Result of a create call: the new assessment's ID and its edit and results URLs.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class CreateAssessmentResponseModel
    {
        public Uri EditUrl { get; set; }

        public Uri ResultsUrl { get; set; }

        public string Id { get; set; }
    }
}
