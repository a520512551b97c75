/*
 * Answers GET api/connect with the handshake of the registered HttpConnectServer, behind the auth
 * and request-log filters.
 */
using System.Web.Http;
using ObsaDex.DependencyInjection.Dependency;

namespace ObsaDex.MobileConnect.HttpServer {
    [HttpAuthFilter, RequestLogFilter]
    public class ConnectController : ApiController {
        [HttpGet, Route("api/connect")]
        public IHttpActionResult Get() {
            return Ok(DependencyContainer.Resolve<HttpConnectServer>().Handshake());
        }
    }
}
