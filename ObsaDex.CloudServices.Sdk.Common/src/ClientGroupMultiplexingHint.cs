/*
 * Multiplexing hint that tags a request by client group: the name is always the shared hint header
 * name, and the value is the prefix plus the group, so "east" gives "clientgroup_east".
 */
namespace ObsaDex.CloudServices.Sdk.Common
{
    public class ClientGroupMultiplexingHint : IMultiplexingHint
    {
        private static readonly string _multiplexingHintHeaderName = "tscmultiplexinghint";
        private const string _clientGroupPrefix = "clientgroup_";
        private readonly string _clientGroup;

        public ClientGroupMultiplexingHint(string clientGroup)
        {
            _clientGroup = clientGroup;
        }

        public string GetName()
        {
            return _multiplexingHintHeaderName;
        }

        public string GetValue()
        {
            return _clientGroupPrefix + _clientGroup;
        }
    }
}
