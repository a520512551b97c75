namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class PublishDetail
    {
        public PublishType PublishType { get; set; }
    }
}
