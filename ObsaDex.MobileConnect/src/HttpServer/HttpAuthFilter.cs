/*
 * Web API authorization filter that answers 401 unless three conditions hold. The request must
 * carry an Authorization header with the ConnectAuth scheme and a parameter, and an
 * X-Request-Timestamp header whose signature check passes. It must also carry an X-QRCode-Id
 * header whose value the identifier repository verifies. Setting actionContext.Response stops the
 * action from running. Both checks run on every request. The signature checker and the repository
 * are resolved from the dependency container at call time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using ObsaDex.DependencyInjection.Dependency;

namespace ObsaDex.MobileConnect.HttpServer {
    public class HttpAuthFilter : AuthorizationFilterAttribute {
        public static string AuthorizationScheme {
            get { return "ConnectAuth"; }
        }

        public override void OnAuthorization(HttpActionContext actionContext) {
            if (!AuthHeaderPresent(actionContext) || !HasValidCallSignature(actionContext)) {
                actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
            }

            // Runs even when the first check has already set a 401; each failing check assigns its
            // own 401 response.
            if (!ValidateQRCodeHeader(actionContext)) {
                actionContext.Response = new HttpResponseMessage(HttpStatusCode.Unauthorized);
            }
        }

        private static bool ValidateQRCodeHeader(HttpActionContext actionContext) {
            IEnumerable<string> values;
            if (!actionContext.Request.Headers.TryGetValues("X-QRCode-Id", out values)) {
                return false;
            }
            // Single throws when the header carries more than one value, so a duplicated
            // X-QRCode-Id raises an exception instead of returning false.
            return DependencyContainer.Resolve<IIdentifierRepository>().Verify(values.Single());
        }


        private static bool AuthHeaderPresent(HttpActionContext actionContext) {
            if (actionContext.Request.Headers.Authorization == null) {
                return false;
            }
            // Rejects a present scheme with an empty parameter; a null or empty scheme falls
            // through to the scheme comparison below, which fails it.
            if (!string.IsNullOrEmpty(actionContext.Request.Headers.Authorization.Scheme) && string.IsNullOrEmpty(actionContext.Request.Headers.Authorization.Parameter)) {
                return false;
            }
            if (actionContext.Request.Headers.Authorization.Scheme != AuthorizationScheme) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called only after AuthHeaderPresent succeeds, because of the short-circuit in
        /// OnAuthorization, so Authorization is non-null here.
        /// </summary>
        private static bool HasValidCallSignature(HttpActionContext actionContext) {
            IEnumerable<string> values;
            if (!actionContext.Request.Headers.TryGetValues("X-Request-Timestamp", out values)) {
                return false;
            }
            var callSignature = DependencyContainer.Resolve<ICallSignature>();
            var signature = actionContext.Request.Headers.Authorization.Parameter;
            // If several timestamp values are sent, only the first is checked.
            if (!callSignature.IsValid(signature, values.First())) {
                return false;
            }
            return true;
        }
    }
}
