/*
 * Client for a key service that adds, deletes, lists and looks up keys attached to an ObsaDex ID.
 * Each public method builds a RestRequest with one of two static builders, which validate their
 * arguments first. It sends the request through the RestClient inherited from BaseApi, then passes
 * the response to HandleErrorResponses before shaping a result. Listing parses the body with
 * KeysFromResponseContent and sets the queried ID on the UserKeys it returns.
 */
using System.Net;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using RestSharp.Portable.Serializers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp.Portable;
using JsonSerializer = RestSharp.Portable.Serializers.JsonSerializer;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
    public class ActivationKeyApi : BaseApi, IActivationKeyApi
    {

        /// <summary>
        /// Hands the token provider, config and the "/v/1" path to BaseApi, which supplies the
        /// RestClient and _accessTokenProvider used below.
        /// </summary>
        public ActivationKeyApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, "/v/1", true)
        {
        }

        public Task AddKeyAsync(string obsaDexId, string key)
        {
            // Validation runs synchronously here, so a blank ID or key throws ArgumentException to
            // the caller before any task exists, rather than faulting the returned task.
            var task = GetKeyActionRequest(obsaDexId, key, HttpMethod.Post);

            return RestClient.ExecuteAsync(task)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorResponses(response);
                    return true;
                }); 
        }

        public Task DeleteKeyAsync(string obsaDexId, string key)
        {
            var task = GetKeyActionRequest(obsaDexId, key, HttpMethod.Delete);

            return RestClient.ExecuteAsync(task)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorResponses(response);
                    return true;
                });
        }

        public Task<UserKeys> GetKeysAsync(string obsaDexId)
        {
            var task = GetKeyByObsaDexIdRequest(obsaDexId);

            return RestClient.AuthenticateAndExecuteTaskAsync(task, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorResponses(response);
                    // HandleErrorResponses lets 404 through, so the body alone decides the result
                    // then; an empty body gives an empty UserKeys.
                    var userKeys = KeysFromResponseContent(response.Content());
                    userKeys.ObsaDexId = obsaDexId;
                    return userKeys;
                });
        }

        public Task<KeyItem> GetKeyInfoAsync(string obsaDexId, string key)
        {
            var task = GetKeyActionRequest(obsaDexId, key, HttpMethod.Get);

            return RestClient.AuthenticateAndExecuteTaskAsync(task, _accessTokenProvider)
                .ContinueAndPropagateExceptions(response =>
                {
                    HandleErrorResponses(response);
                    return JsonConvert.DeserializeObject<KeyItem>(response.Content());
                });
        }

        private static RestRequest GetKeyActionRequest(string obsaDexId, string key, HttpMethod method)
        {
            if (string.IsNullOrWhiteSpace(obsaDexId))
            {
                throw new ArgumentException("ObsaDex ID cannot be null or empty", "obsaDexId");
            }
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("Software key cannot be null or empty", "key");
            }

            // One resource serves add (POST), delete (DELETE) and info (GET), and only the method
            // differs. For example, ID "u1" and key "k9" give "key/u1/k9".
            var request = new RestRequest("key/{ObsaDexId}/{Key}", method) { Serializer = new JsonSerializer() };
            request.AddUrlSegment("ObsaDexId", obsaDexId);
            request.AddUrlSegment("Key", key);

            return request;
        }

        private static RestRequest GetKeyByObsaDexIdRequest(string obsaDexId)
        {
            if (string.IsNullOrWhiteSpace(obsaDexId))
            {
                throw new ArgumentException("ObsaDex ID cannot be null or empty", "obsaDexId");
            }

            var request = new RestRequest("key/{ObsaDexId}", HttpMethod.Get) { Serializer = new JsonSerializer() };
            request.AddUrlSegment("ObsaDexId", obsaDexId);

            return request;
        }

        /// <summary>
        /// Reads a JSON object whose property names are keys and whose values are KeyItem objects:
        /// {"k1":{...},"k2":{...}} yields two ProductKey entries with Key "k1" and "k2". Null or
        /// empty content returns an empty UserKeys without parsing.
        /// </summary>
        private static UserKeys KeysFromResponseContent(string responseContent)
        {
            var userKeys = new UserKeys();

            if (string.IsNullOrEmpty(responseContent))   // PA-4791: If no keys exist, the list is 'null'
            {
                return userKeys;
            }

            var jsonObject = JObject.Parse(responseContent);

            if (jsonObject == null)
            {
                throw new ActivationKeyApiException(string.Format("Unable to parse response content: {0}", responseContent));
            }

            foreach (var jsonElement in jsonObject)
            {
                // Each value is turned back into text and deserialized on its own, so one value
                // that does not fit KeyItem makes the whole call throw.
                userKeys.Add(new ProductKey { Key = jsonElement.Key, KeyItem = JsonConvert.DeserializeObject<KeyItem>(jsonElement.Value.ToString()) });
            }

            return userKeys;
        }

        /// <summary>
        /// 403 throws ActivationKeyApiException with the response's error string, and 406 throws
        /// UnacceptableKeyException. 200 and 404 both return normally. Every other code, including
        /// other 2xx codes such as 201 or 204, throws UnexpectedServerResponseException.
        /// </summary>
        private static void HandleErrorResponses(IRestResponse response)
        {
            switch(response.StatusCode)
            {
                case HttpStatusCode.Forbidden:
                    throw new ActivationKeyApiException(response.ToErrorString());
                case HttpStatusCode.NotAcceptable:
                    throw new UnacceptableKeyException(response);
                case HttpStatusCode.OK:
                case HttpStatusCode.NotFound:
					//Looks odd, but previously if key wasn't found, we'd treat it as success.
                    break;
                default:
                    throw new UnexpectedServerResponseException("Unexpected HttpStatusCode", response);
            }
        }
    }

    /// <summary>
    /// Raised for a 403 from the key service and by KeysFromResponseContent. The constructors
    /// follow the usual Exception pattern.
    /// </summary>
    public class ActivationKeyApiException : Exception
    {
        public ActivationKeyApiException()
        {
        }
        public ActivationKeyApiException(String message) : base(message)
        {
        }
        public ActivationKeyApiException(String message, Exception inner) :
            base(message, inner)
        {
        }
    }
}
