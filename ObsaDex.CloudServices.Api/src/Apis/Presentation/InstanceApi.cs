/*
 * Reads server information without authentication: the base class gets no token provider and
 * mustBeAuthenticated false. GetServerInformationAsync sends a request to instanceinformation
 * under api/v1. It deserializes the body into ServerInformation and returns it only on 200 OK.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using RestSharp.Portable.Serializers;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class InstanceApi : BaseApi, IInstanceApi
    {
        public InstanceApi(ApiConfig apiConfig)
            : base(accessTokenProvider: null,  apiConfig: apiConfig, apiPath:"api/v1", mustBeAuthenticated: false)
        {
        }

        /// <summary>
        /// Builds the request inline with a JSON serializer. The returned task faults with
        /// PresentApiException on any non-200 reply.
        /// </summary>
        public Task<ServerInformation> GetServerInformationAsync()
        {
            var request = new RestRequest
                          {
                              Resource = "instanceinformation",
                              Method = HttpMethod.Get,
                              Serializer = new JsonSerializer()
                          };

            return RestClient.ExecuteAsync<ServerInformation>(request).ContinueAndPropagateExceptions(response =>
                                                                                       {

                                                                                           // Any other status, including other 2xx codes,
                                                                                           // throws PresentApiException. Its message carries
                                                                                           // the status code and the raw response body for
                                                                                           // diagnosis.
                                                                                           if (response.StatusCode == HttpStatusCode.OK)
                                                                                           {
                                                                                               return response.Data;
                                                                                           }


                                                                                           throw new PresentApiException(string.Format("Unexpected response when attempting to retrieve server information. " +
                                                                                                                      "Status code: {0}, Response: {1}",
                                                                                               response.StatusCode, response.Content()));

                                                                                       });
        }
    }
}
