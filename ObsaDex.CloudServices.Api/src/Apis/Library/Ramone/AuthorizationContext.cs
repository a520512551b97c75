/*
 * Bundles a session, the HTTP response, the scheme name and its raw parameter string. The setters
 * are protected, so outside code can only fix these values at construction.
 */
using System.Net;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public class AuthorizationContext
    {
        public ISession Session { get; protected set; }
        public HttpWebResponse Response { get; protected set; }
        public string Scheme { get; protected set; }
        public string Parameters { get; protected set; }

        public AuthorizationContext(ISession session, HttpWebResponse response, string scheme,
            string parameters)
        {
            Session = session;
            Response = response;
            Scheme = scheme;
            Parameters = parameters;
        }
    }
}
