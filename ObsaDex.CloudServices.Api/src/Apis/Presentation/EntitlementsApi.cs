/*
 * Fetches named entitlement values from the api/v1 entitlements endpoint, with authentication
 * required. GetEntitlementsAsync has the private builder validate the names and join them into one
 * items query parameter. It then runs the request on the base class RestClient. In the
 * continuation it checks the status and deserializes the body as a JSON map from string to string.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class EntitlementsApi : BaseApi, IEntitlementsApi
    {
        public EntitlementsApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, apiPath:"api/v1", mustBeAuthenticated:true)
        {
        }

        public Task<IDictionary<string, string>> GetEntitlementsAsync(string[] whichEntitlements)
        {
            var request = CreateEntitlementsRequest(whichEntitlements);

            return RestClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponse(response);

                return JsonConvert.DeserializeObject<IDictionary<string, string>>(response.Content());
            });
        }

        private static RestRequest CreateEntitlementsRequest(string[] whichEntitlements)
        {
            // An empty array throws here, synchronously from GetEntitlementsAsync, before any task
            // is returned.
            if (whichEntitlements.Length == 0)
            {
                throw new ArgumentException("must supply one or more entitlements to get");
            }

            var request = new RestRequest("/entitlements");

            // Example: names "a" and "b" become items=a,b in the query string.
            var itemsParam = string.Join(",", whichEntitlements);
            request.AddParameter("items", itemsParam, ParameterType.QueryString);
            return request;
        }

        private static void HandleErrorResponse(IRestResponse response)
        {
            // A 401 is checked first so it maps to UnauthorizedUserException. Every other status
            // except 200, including 204, becomes a generic PresentApiException.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedUserException("user is not authorized");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new PresentApiException(string.Format("request failed with status code: {0}", response.StatusCode));
            }
        }
    }
}
