/*
 * A job's id and status, and the id returned for a newly created job.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class Job
    {
        public string JobId { get; set; }
        public JobStatus Status { get; set; }
    }

    public class CreateJobResponse
    {
        public string JobId { get; set; }
    }
}
