/*
 * Client for assessment endpoints under "/api/v2": it fetches an assessment, its graded responses,
 * analytics and a details CSV, and it creates, deletes, transfers ownership of and clears
 * responses for assessments. Every call builds a RestRequest with URL segments and sends it
 * through AuthenticateAndExecuteTaskAsync with the token provider. The continuation then runs
 * HandleErrorResponses with the status codes that call accepts before returning data. Typed calls
 * rely on the JSON handlers registered in the constructor to fill response.Data.
 * AssessmentMultiplexingHint, if set before CreateAssessmentAsync, adds one header to the create
 * request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp.Portable;
using RestSharp.Portable.Serializers;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using JsonSerializer = RestSharp.Portable.Serializers.JsonSerializer;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{

    public class AssessmentApi : IAssessmentApi
    {
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        private readonly string _apiVersionPath = "/api/v2";
        private readonly RestClient _restClient;
        /// <summary>
        /// Optional and read only while building the create request, where a non-null hint adds a
        /// header named by GetName with the value from GetValue.
        /// </summary>
        public IMultiplexingHint AssessmentMultiplexingHint { get; set; }
        public AssessmentApi(IOauth2AccessTokenProvider accessTokenProvider, string baseUrl)
        {
            _accessTokenProvider = accessTokenProvider;
            // The version path is appended as plain text, so a base of "X" gives the client base
            // "X/api/v2".
            _restClient = (RestClient)RestClientFactory.Create(baseUrl + _apiVersionPath, accessTokenProvider);
            var deserializer = new NewtonSoftJsonDeserializer();
            // One NewtonSoftJsonDeserializer instance serves all three JSON content types, so
            // typed calls fill response.Data whichever of these labels the server puts on the
            // body.
            _restClient.AddHandler("application/json", deserializer);
            _restClient.AddHandler("text/json", deserializer);
            _restClient.AddHandler("text/x-json", deserializer);
        }
        public Task<AssessmentModel> GetAssessmentAsync(string assessmentId)
        {
            var request = new RestRequest("assessment/{assessmentId}", HttpMethod.Get) { Serializer = new JsonSerializer() };
            request.AddUrlSegment("assessmentId", assessmentId);

            return _restClient.AuthenticateAndExecuteTaskAsync<AssessmentModel>(request, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorResponses(response, HttpStatusCode.OK);
                    return response.Data;
                });
        }
        public Task<AssessmentResponses> GetAssessmentResponsesAsync(string assessmentId)
        {
            var request = new RestRequest("assessment/{assessmentId}/responses", HttpMethod.Get) { Serializer = new JsonSerializer() };
            request.AddUrlSegment("assessmentId", assessmentId);

            // The body is deserialized as a list of response groups, then wrapped in
            // AssessmentResponses for lookups by email or ObsaDex ID.
            return _restClient.AuthenticateAndExecuteTaskAsync<List<AssessmentGradeResponseModel>>(request, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorResponses(response, HttpStatusCode.OK);
                    return new AssessmentResponses(response.Data);
                });
        }

        public Task<AnalyticsReportResponse> GetAnalyticsReportAsync(string id)
        {
            var request = new RestRequest("assessment/{id}/reports/analytics", HttpMethod.Get) { Serializer = new JsonSerializer() };
            request.AddUrlSegment("id", id);

            return _restClient.AuthenticateAndExecuteTaskAsync<AnalyticsReportResponse>(request, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorResponses(response, HttpStatusCode.OK);
                    return response.Data;
                });
        }

        public Task<string> GetAssessmentDetailsCsv(string id)
        {
            var request = new RestRequest("assessment/{id}/reports/detailscsv", HttpMethod.Get) { Serializer = new JsonSerializer() };
            request.AddUrlSegment("id", id);

            return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    // 204 is accepted alongside 200. The body is read as JSON: when it is a JSON
                    // string, that string's value is returned, and any other JSON value becomes
                    // null through the as cast.
                    HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.NoContent);
                    return JsonConvert.DeserializeObject(response.Content()) as string;
                });
        }

        public Task<CreateAssessmentResponseModel> CreateAssessmentAsync(CreateAssessmentModel createAssessmentModel)
        {
            IRestRequest request = GenerateCreateAssessmentWebRequest(createAssessmentModel);
            return _restClient.AuthenticateAndExecuteTaskAsync<CreateAssessmentResponseModel>(request, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    // Creation succeeds only with 201, so even a 200 here throws
                    // AssessmentApiException.
                    HandleErrorResponses(response, HttpStatusCode.Created);
                    return response.Data;
                });
        }

        private IRestRequest GenerateCreateAssessmentWebRequest(CreateAssessmentModel createAssessmentModel)
        {
            // Copies the six fields from the caller's model into the shape sent as the JSON body.
            var createAssessmentRequest = new CreateAssessmentRequest()
                {
                    StorageMediaId = createAssessmentModel.StorageMediaId,
                    Title = createAssessmentModel.Title,
                    Email = createAssessmentModel.Email,
                    GatherViewersIdentity = createAssessmentModel.GatherViewersIdentity,
                    ShareUrl = createAssessmentModel.ShareUrl,
                    EmbedUrl = createAssessmentModel.EmbedUrl
                };

            var request = new RestRequest("assessment", HttpMethod.Post) { Serializer = new JsonSerializer() };
            request.AddBody(createAssessmentRequest);
            if (AssessmentMultiplexingHint != null)
            {
                request.AddHeader(AssessmentMultiplexingHint.GetName(), AssessmentMultiplexingHint.GetValue());
            }

            return request;
        }
        public Task<Boolean> DeleteAssessmentAsync(string assessmentId, Boolean keepAnalytics)
        {
            // The query string is part of the resource template. bool.ToString gives "True" or
            // "False", so keepAnalytics true yields "?keepAnalytics=True".
            var request = new RestRequest("assessment/{assessmentId}?keepAnalytics={keepAnalytics}", HttpMethod.Delete) { Serializer = new JsonSerializer() };
            request.AddUrlSegment("assessmentId", assessmentId);
            request.AddUrlSegment("keepAnalytics", keepAnalytics.ToString());

            return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    //Handle idempotency for nonexistent assessments
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        // A 404 whose JSON body has a non-empty "code" property counts as already
                        // gone and returns false. A 404 without one falls through to
                        // HandleErrorResponses, which throws AssessmentNotFoundException, so true
                        // means the server answered 204.
                        var resultContent = response.Content();
                        var jsonObject = JObject.Parse(resultContent);
                        var responseErrorCode = jsonObject.Value<String>("code");

                        if (!String.IsNullOrEmpty(responseErrorCode))
                        {
                            return false;
                        }
                    }

                    HandleErrorResponses(response, HttpStatusCode.NoContent);
                    return true;
                });
        }

        public Task TransferAssessmentOwnershipAsync(string assessmentId, string newOwnerObsaDexId)
        {
            var request = CreateTransferRequest(assessmentId, newOwnerObsaDexId);

            return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorResponses(response, HttpStatusCode.OK);
                    // The response is the continuation's value, but the returned Task is untyped,
                    // so callers learn only success or an exception.
                    return response;
                });
        }

        public Task<Boolean> ClearAssessmentDataAsync(string assessmentId)
        {
            var request = new RestRequest("assessment/{assessmentId}/responses", HttpMethod.Delete) { Serializer = new JsonSerializer() };
            request.AddUrlSegment("assessmentId", assessmentId);

            return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    // Clearing responses expects 202; a 200 or 204 throws AssessmentApiException.
                    HandleErrorResponses(response, HttpStatusCode.Accepted);
                    return true;
                });
        }

        private static RestRequest CreateTransferRequest(string assessmentId, string newOwnerObsaDexId)
        {
            var transferRequest = new RestRequest("assessment/{assessmentId}", HttpMethod.Put) { Serializer = new JsonSerializer() };
            transferRequest.AddUrlSegment("assessmentId", assessmentId);
            // The new owner's ID is the whole body, serialized on its own with no wrapping object.
            transferRequest.AddBody(newOwnerObsaDexId);

            return transferRequest;
        }
        
        /// <summary>
        /// 401 and 404 always throw, as UnauthorizedException and AssessmentNotFoundException, even
        /// when listed in expected. Any other code throws AssessmentApiException unless it is in
        /// expected. For example, with expected {200, 204}, a 204 returns normally and a 202
        /// throws.
        /// </summary>
        private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new Errors.UnauthorizedException(response.ToErrorString());
                case HttpStatusCode.NotFound:
                    throw new AssessmentNotFoundException(response.ToErrorString());
                default:
                    if (!expected.ToList().Contains(response.StatusCode))
                    {
                        throw new AssessmentApiException(response.ToErrorString());
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Base for assessment failures. AssessmentNotFoundException derives from it, so catching this
    /// type also catches the 404 case.
    /// </summary>
    public class AssessmentApiException : Exception
    {
        public AssessmentApiException()
        {

        }
        public AssessmentApiException(string message) : base(message)
        {

        }
        public AssessmentApiException(string message, Exception inner) :
            base(message, inner)
        {

        }
    }
}
