namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class Job
    {
    }

    public class CreateJobResponse
    {
    }
}
