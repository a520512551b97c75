/*
 * Details of one publish: its id, title and publish type.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class PublishDetail
    {
        public string PublishId { get; set; }
        public string Title { get; set; }
        public PublishType PublishType { get; set; }
    }
}
