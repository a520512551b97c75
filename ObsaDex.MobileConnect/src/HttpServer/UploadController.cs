/*
 * Accepts POST api/upload/{fileName}, answers 400 for names the IFileWhitelist refuses, and
 * otherwise streams the request body into the registered HttpConnectServer.
 */
using System.Threading.Tasks;
using System.Web.Http;
using ObsaDex.DependencyInjection.Dependency;

namespace ObsaDex.MobileConnect.HttpServer {
    [HttpAuthFilter, RequestLogFilter]
    public class UploadController : ApiController {
        [HttpPost, Route("api/upload/{fileName}")]
        public async Task<IHttpActionResult> Post(string fileName) {
            if (!DependencyContainer.Resolve<IFileWhitelist>().IsValid(fileName)) {
                return BadRequest("File type not accepted");
            }
            var server = DependencyContainer.Resolve<HttpConnectServer>();
            var transferId = await server.ReceiveFile(fileName, await Request.Content.ReadAsStreamAsync(), Request.Content.Headers.ContentLength);
            // TransferId is null when ReceiveFile reported a cancellation, and the answer is still
            // 200 OK.
            return Ok(new { TransferId = transferId });
        }
    }
}
