/*
 * Action filter that logs the caller's remote address, HTTP method and full request URI as one
 * line through the logging agent before each action runs. Requests without the WCF remote-endpoint
 * property are passed through without logging.
 */
using System.Net.Http;
using System.ServiceModel.Channels;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ObsaDex.DependencyInjection.Dependency;

namespace ObsaDex.MobileConnect.HttpServer {
    public class RequestLogFilter : ActionFilterAttribute {
        public override void OnActionExecuting(HttpActionContext actionContext) {
            object requestEndpoint;
			var hasEndpoint = actionContext.Request.Properties.TryGetValue(RemoteEndpointMessageProperty.Name, out requestEndpoint);
			if (hasEndpoint) {
                var remoteEndpoint = (RemoteEndpointMessageProperty)requestEndpoint;
                var loggingAgent = DependencyContainer.Resolve<ILoggingAgent>();
                var method = actionContext.Request.Method.ToString();
                var requestUri = actionContext.Request.RequestUri.ToString();
                // Example: address A, method GET and URI U produce the line "A GET U".
                loggingAgent.Log(string.Format("{0} {1} {2}", remoteEndpoint.Address, method, requestUri));
			}
		}
    }
}
