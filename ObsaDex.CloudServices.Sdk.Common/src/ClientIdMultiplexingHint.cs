/*
 * Same hint shape keyed by client id instead of group; it shares the header name with the group
 * hint, so only the value prefix tells the two apart.
 */
namespace ObsaDex.CloudServices.Sdk.Common
{
    public class ClientIdMultiplexingHint : IMultiplexingHint
    {
        private static readonly string _multiplexingHintHeaderName = "tscmultiplexinghint";
        private const string _clientIdPrefix = "clientid_";
        private readonly string _clientId;

        public ClientIdMultiplexingHint(string clientId)
        {
            _clientId = clientId;
        }

        public string GetName()
        {
            return _multiplexingHintHeaderName;
        }

        public string GetValue()
        {
            return _clientIdPrefix + _clientId;
        }
    }
}
