/*
 * Deserialization target for GetServerInformationAsync, holding the instance description and
 * client id.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class ServerInformation
    {
        public string InstanceDescription { get; set; }
        public string ClientId { get; set; }
    }
}
