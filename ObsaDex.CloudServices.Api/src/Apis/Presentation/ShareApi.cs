/*
 * Creates, reads, updates and deletes shares under api/v1/shares, with authentication required.
 * Each public method has a private builder produce the RestRequest, runs it on the base RestClient
 * and checks for one exact success status in the continuation: 201 for create, 204 for update, and
 * 200 for delete and get. Any other status throws an operation-specific exception carrying
 * response.ToErrorString(). Those exceptions derive from Exception, not PresentApiException.
 * ShareResponse is the JSON shape that create and get return.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using RestSharp.Portable.Serializers;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class ShareApi : BaseApi, IShareApi
    {
        public ShareApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config)
            : base(tokenProvider, config, apiPath:"api/v1", mustBeAuthenticated: true)
        {
        }

        /// <summary>
        /// Returns the created share, including the hash that later update, get and delete calls
        /// take.
        /// </summary>
        public Task<ShareResponse> CreateShareAsync(CreateShareRequest shareRequest)
        {
            var request = GetCreateShareRequest(shareRequest);

            return RestClient.ExecuteAsync<ShareResponse>(request).ContinueAndPropagateExceptions(response =>
            {
                // Only 201 Created returns the deserialized share; even a 200 with a body throws
                // CreateShareException.
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    return response.Data;
                }

                throw new CreateShareException(response.ToErrorString());
            });
        }

        private static RestRequest GetCreateShareRequest(CreateShareRequest shareRequest)
        {
            var request = new RestRequest
                          {
                              Resource = "shares",
                              Method = HttpMethod.Post,
                              Serializer = new JsonSerializer()
                          };
            request.AddHeader("Accept", "application/json");
            // The body sends only fileId, title and privacy as an anonymous object, serialized by
            // the JSON serializer set above.
            request.AddBody(new
                            {
                                fileId = shareRequest.FileId,
                                title = shareRequest.Title,
                                privacy = shareRequest.Privacy
                            });
            return request;
        }

        /// <summary>
        /// Changes the file or privacy of an existing share, found by hash. Validation failures in
        /// GetUpdateRequest throw synchronously, before any task exists.
        /// </summary>
        public Task UpdateShareAsync(string hash, UpdateShareRequest shareRequest)
        {
            var request = GetUpdateRequest(hash, shareRequest);

            return RestClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
            {
                // 204 No Content is the only success. The 0 just gives the continuation a result,
                // and callers get a plain Task.
                if (response.StatusCode == HttpStatusCode.NoContent)
                {
                    return 0;
                }

                throw new UpdateShareException(response.ToErrorString());
            });
        }

        private static RestRequest GetUpdateRequest(string hash, UpdateShareRequest shareRequest)
        {
            // Null and empty hashes are rejected so the shares/{Hash} segment is never blank.
            if (string.IsNullOrEmpty(hash))
            {
                throw new ArgumentException("hash cannot be empty");
            }
            // At least one field must be set. For example, FileId "x" with a null Privacy passes,
            // and the null Privacy still goes into the anonymous body object.
            if (string.IsNullOrEmpty(shareRequest.FileId) && string.IsNullOrEmpty(shareRequest.Privacy))
            {
                throw new ArgumentException("FileId and Privacy can't both be empty");
            }

            // PATCH request carrying only fileId and privacy; UpdateShareAsync expects a 204
            // reply.
            var request = new RestRequest
                          {
                              Resource = "shares/{Hash}",
                              Method = new HttpMethod("PATCH"),
                              Serializer = new JsonSerializer()
                          };
            // Fills {Hash} in the resource, so hash "abc" gives shares/abc.
            request.AddUrlSegment("Hash", hash);
            request.AddHeader("Accept", "application/json");
            request.AddBody(new
                            {
                                fileId = shareRequest.FileId,
                                privacy = shareRequest.Privacy
                            });
            return request;
        }

        public Task DeleteShareAsync(string hash)
        {
            var request = GetDeleteRequest(hash);

            return RestClient.ExecuteAsync<ShareResponse>(request).ContinueAndPropagateExceptions(response =>
            {
                // Only 200 OK counts as success here, unlike the 204 expected by update; the
                // continuation returns no share data.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new DeleteShareException(response.ToErrorString());
                }
                return 0;
            });
        }

        private static RestRequest GetDeleteRequest(string hash)
        {
            var request = new RestRequest
                          {
                              Resource = "shares/{Hash}",
                              Method = HttpMethod.Delete,
                              Serializer = new JsonSerializer()
                          };
            // Fills {Hash} in the resource in the same way as the update and get builders.
            request.AddUrlSegment("Hash", hash);
            request.AddHeader("Accept", "application/json");
            return request;
        }

        public Task<ShareResponse> GetShareAsync(string hash)
        {
            var request = GetShareRequest(hash);

            return RestClient.ExecuteAsync<ShareResponse>(request).ContinueAndPropagateExceptions(response =>
            {
                // A 200 returns the deserialized share; any other status, such as 404, throws
                // GetShareException.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return response.Data;
                }

                throw new GetShareException(response.ToErrorString());
            });
        }

        private static RestRequest GetShareRequest(string hash)
        {
            var request = new RestRequest
                          {
                              Resource = "shares/{Hash}",
                              Method = HttpMethod.Get,
                              Serializer = new JsonSerializer()
                          };
            request.AddUrlSegment("Hash", hash);
            request.AddHeader("Accept", "application/json");
            return request;
        }
    }

    /// <summary>
    /// JSON shape of a share returned by create and get. Hash is the key that update, delete and
    /// get take.
    /// </summary>
    public class ShareResponse
    {
        public string FileId { get; set; }
        public string Hash { get; set; }
        public string Url { get; set; }
        public string Title { get; set; }
        public string Privacy { get; set; }
    }
}
