/*
 * Publishes metadata for an uploaded video to the api/v1 media endpoint, with authentication
 * required. PostMediaAsync copies MediaInfo into a PostMediaRequest and sends it as a JSON POST.
 * It completes only when the server answers 200 OK and otherwise faults with PostMediaException.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using RestSharp.Portable.Serializers;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class MediaApi : BaseApi, IMediaApi
    {
        /// <summary>
        /// Format string for the resource path: the video id fills {0}, so id 42 gives media/42.
        /// </summary>
        private const string _mediaApiEndpoint = "media/{0}";

        public MediaApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config)
            : base(tokenProvider, config, apiPath: "api/v1", mustBeAuthenticated: true)
        {
        }

        public Task PostMediaAsync(MediaInfo mediaInfo)
        {
            var request = new RestRequest(string.Format(_mediaApiEndpoint, mediaInfo.VideoId), HttpMethod.Post);
            request.AddHeader("Accept", "application/json");
            request.Serializer = new JsonSerializer();

            // Copies MediaInfo into the wire model field by field. XmpId, PosterId and SpriteId
            // are sent as XmpFileId, PosterFileId and SpriteFileId.
            var postRequest = new PostMediaRequest
            {
                Title = mediaInfo.Title,
                Description = mediaInfo.Description,
                Latitude = mediaInfo.Latitude,
                Longitude = mediaInfo.Longitude,
                IsReview = mediaInfo.IsReview,
                DateRecorded = mediaInfo.DateRecorded,
                Tags = mediaInfo.Tags,
                XmpFileId = mediaInfo.XmpId,
                PosterFileId = mediaInfo.PosterId,
                SpriteFileId = mediaInfo.SpriteId,
                Thumbnails = mediaInfo.Thumbnails
            };

            request.AddBody(postRequest);

            return RestClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
            {
                // Only 200 counts as success, so 201 or 204 would throw PostMediaException
                // carrying the status and its description.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new PostMediaException(string.Format("Server returned: {0} {1}", response.StatusCode.ToString(), response.StatusDescription));
                }
                return true;
            });
        }
    }
}
