/*
 * Manages groups on the api/v1 endpoint with authentication required: listing members and media,
 * adding or removing media by hash, and adding members with a role. Every method builds a
 * RestRequest and runs it on the base class RestClient. Each response passes through the one
 * shared HandleErrorResponse before any data is returned. Because that mapper is shared, a given
 * status maps to the same exception and fixed message whichever call produced it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using RestSharp.Portable.Serializers;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using System.Globalization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class GroupApi : BaseApi, IGroupApi
    {
        public GroupApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, apiPath:"api/v1",mustBeAuthenticated: true)
        {
        }

        /// <summary>
        /// Returns the deserialized member list once HandleErrorResponse accepts the status; both
        /// 200 and 204 pass as success.
        /// </summary>
        public Task<List<GroupMember>> GetGroupMembersAsync( string groupId)
        {
            var request = new RestRequest("/group/{groupId}/members");
            request.AddUrlSegment("groupId", groupId);

            return RestClient.ExecuteAsync<List<GroupMember>>(request).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponse(response);
                return response.Data;
            });
        }

        public Task<List<MediaDetails>> GetMediaAsync(GetGroupMediaRequest getGroupMediaRequest)
        {
            // A null request is rejected synchronously, before any task is created.
            if(getGroupMediaRequest == null)
            {
                throw new ArgumentNullException("getGroupMediaRequest","getGroupMediaRequest cannot be null");
            }

            var request = new RestRequest("/group/{groupId}/media");
            request.AddUrlSegment("groupId", getGroupMediaRequest.Id);

            // Each filter is added only when set. For example, Take 20, From "abc" and
            // IsDownloadable false give take=20, from=abc and matchTags=notdownloadable. Take is
            // formatted with the invariant culture so the digits are never localized.
            if(getGroupMediaRequest.Take.HasValue)
            {
                request.AddQueryParameter("take", getGroupMediaRequest.Take.Value.ToString(CultureInfo.InvariantCulture));
            }

            // A null, empty or whitespace-only From is treated as absent.
            if(!string.IsNullOrWhiteSpace(getGroupMediaRequest.From))
            {
                request.AddQueryParameter("from", getGroupMediaRequest.From);
            }

            if(getGroupMediaRequest.IsDownloadable.HasValue)
            {
                // A null IsDownloadable sends no matchTags filter at all.
                var downloadableFilter = getGroupMediaRequest.IsDownloadable.Value ? "downloadable" : "notdownloadable";
                request.AddQueryParameter("matchTags", downloadableFilter);
            }

            return RestClient.ExecuteAsync<List<MediaDetails>>(request).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponse(response);
                return response.Data;
            });
        }

        public Task AddMediaToGroupAsync(string hash, string groupId)
        {
            // POST on the videos path with a JSON body holding only the hash;
            // RemoveMediaFromGroupAsync uses DELETE on the same path with the same body.
            var request = new RestRequest("/group/{groupId}/videos", HttpMethod.Post);
            request.AddUrlSegment("groupId", groupId);
            request.AddHeader("Accept", "application/json");
            request.Serializer = new JsonSerializer();
            request.AddBody(new
            {
                hash = hash
            });

            return RestClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponse(response);
                // The 0 only gives the continuation a result; callers receive a plain Task.
                return 0;
            });
        }

        public Task RemoveMediaFromGroupAsync(string hash, string groupId)
        {
            // DELETE with a JSON body, mirroring the POST in AddMediaToGroupAsync.
            var request = new RestRequest("/group/{groupId}/videos", HttpMethod.Delete);
            request.AddUrlSegment("groupId", groupId);
            request.AddHeader("Accept", "application/json");
            request.Serializer = new JsonSerializer();
            request.AddBody(new
            {
                hash = hash
            });
            return RestClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponse(response);
                return 0;
            });            
        }

        public Task AddMemberToGroupAsync(string memberEmail, string role, string groupId)
        {
            // Here groupId is formatted straight into the path rather than supplied through
            // AddUrlSegment as in the other calls.
            var request = new RestRequest(string.Format("group/{0}/members", groupId), HttpMethod.Post);
            request.AddHeader("Accept", "application/json");
            request.Serializer = new JsonSerializer();
            // The body fields are member and Role as written. A 409 reply becomes
            // UserAlreadyInGroupException.
            request.AddBody(new
            {
                member=memberEmail,
                Role = role
            });

            return RestClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponse(response);
                return true;
            });            
        }

        private static void HandleErrorResponse(IRestResponse response)
        {
            // Checks run in this order: explicit status cases first, then the unprocessable-entity
            // code, then anything other than 200 or 204 as a generic PresentApiException.
            switch (response.StatusCode)
            {
                case HttpStatusCode.Conflict:
                    throw new UserAlreadyInGroupException();
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedUserException("user is not authorized");
                // A 403 Forbidden is reported the same way as 401.
                case HttpStatusCode.Forbidden:
                    throw new UnauthorizedUserException("user is not authorized");
                // A 400 Bad Request is treated as a missing group, the same as 404.
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.NotFound:
                    throw new EntityNotFoundException("group was not found");
                default:
                    // This status is compared against a WebDAVStatusCodes value. It raises
                    // ArgumentException, which is outside the PresentApiException family.
                    if(response.StatusCode == WebDAVStatusCodes.UnprocessableEntity)
                    {
                        throw new ArgumentException("media was not found");
                    }

                    if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.NoContent)
                    {
                        throw new PresentApiException(string.Format("request failed with status code: {0}", response.StatusCode));
                    }
                    break;
            }
        }
    }

}
