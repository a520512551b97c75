/*
 * Helpers that turn a RestSharp.Portable response into text for error reporting: the body is
 * decoded as UTF-8, then read as a JSON error object to build a message, with a generic
 * status-and-body message as the fallback.
 */
using System.IO;
using Newtonsoft.Json;
using RestSharp.Portable;

namespace ObsaDex.CloudServices.Sdk.Common.RestSharp
{
    public static class RestResponseExtensions
    {
        public static string Content(this IRestResponse response)
        {
            // An empty body gives an empty string rather than decoding zero bytes.
            if (response.RawBytes.Length < 1)
            {
                return string.Empty;
            }

            return System.Text.Encoding.UTF8.GetString(response.RawBytes, 0, response.RawBytes.Length);
        }

        public static string ToErrorString(this IRestResponse response)
        {
            return GetErrorString(response);
        }

        private static T Deserialize<T>(IRestResponse response) where T : new()
        {
            using (var stringReader = new StringReader(response.Content()))
            {
                var serializer = new JsonSerializer();
                return serializer.Deserialize<T>(new JsonTextReader(stringReader));
            }
        }

        public static string GetErrorString(IRestResponse response)
        {
            try
            {
                // An empty body deserializes to null and non-JSON text throws JsonException; both
                // fall through to the generic message below.
                var errorResponse = Deserialize<ApiErrorResponse>(response);
                if (errorResponse != null)
                {
                    // A JSON object without a "message" field still lands here, which leaves the
                    // message part of the text blank.
                    return $"API failure occurred. errorMesage: {errorResponse.Message} " +
                           $"statusCode: {response.StatusCode} statusDescription: {response.StatusDescription}";
                }
            }
            catch (JsonException)
            {
            }

            return $"API failure occurred. apiCallStatus: {response.StatusCode} " +
                   $"and status description: {response.StatusDescription}. " +
                   $"statusDescription: {response.StatusDescription} " +
                   $"content of response: {response.Content()}";
        }
    }
}
