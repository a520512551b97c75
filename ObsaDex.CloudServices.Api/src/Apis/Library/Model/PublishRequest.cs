/*
 * Immutable publish target made of a destination, a file, and an optional folder and output that
 * default to null. The constructor takes destinationId before obsaDexFileId, not in property
 * order.
 */
namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class PublishRequest
    {
        public string DestinationId { get; private set; }

        public string FolderId { get; private set; }

        public string ObsaDexFileId { get; private set; }

        public string OutputId { get; private set; }

        public PublishRequest( string destinationId, string obsaDexFileId, string folderId = null, string outputId = null )
        {
            DestinationId = destinationId;
            FolderId = folderId;
            OutputId = outputId;
            ObsaDexFileId = obsaDexFileId;
        } 
    }
}
