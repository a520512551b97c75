/*
 * Creates and locates thumbnails for an uploaded file through a REST thumbnail service,
 * authenticating calls with an OAuth2 access token provider. Each thumbnail's address is derived
 * by reading the file's metadata, trimming the last path segment from its content URL, and
 * appending the optional folder and the file name. Creating thumbnails posts the whole request as
 * JSON, and the returned objects are built from these derived addresses, while the response is
 * only checked for its status code. The single-item and list overloads both funnel into the
 * overload that takes a ThumbnailRequest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RestSharp.Portable;
using System.Net;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    public class ThumbnailApi : IThumbnailApi
    {
        /// <summary>
        /// Relative path, resolved against the thumbnail base URL passed to the constructor.
        /// </summary>
        private const string _thumbnailApiUrl = "api/v2";
        private readonly IOauth2AccessTokenProvider _oauth2AccessTokenProvider;
        private readonly IRestClient _thumbnailClient;
        private readonly FileMetadataApi _fileMetadataApi;

        public ThumbnailApi(Uri thumbnailApiBaseUrl, Uri metadataApiBaseUrl, IOauth2AccessTokenProvider oauth2AccessTokenProvider)
        {
            _oauth2AccessTokenProvider = oauth2AccessTokenProvider;
            _thumbnailClient = RestSharp.RestClientFactory.Create(thumbnailApiBaseUrl);

            // The metadata client gets the same token provider, so both services are called with
            // the same credentials.
            _fileMetadataApi = new FileMetadataApi(_oauth2AccessTokenProvider, metadataApiBaseUrl);
        }

        public async Task<IThumbnail> CreateThumbnailAsync(string fileId, Models.ThumbnailRequestInfo thumbnailRequestInfo)
        {
            var thumbnails = await CreateThumbnailsAsync(fileId, new List<Models.ThumbnailRequestInfo> { thumbnailRequestInfo }).ConfigureAwait(false);
            // Single throws unless exactly one thumbnail comes back for the one info that was
            // sent.
            return thumbnails.Single();
        }

        public Task<IEnumerable<IThumbnail>> CreateThumbnailsAsync(string fileId, IEnumerable<Models.ThumbnailRequestInfo> thumbnailRequests)
        {
            // Reuses the sequence when it is already a list, so a lazy enumerable is enumerated
            // only once here.
            var thumbnailRequestInfos = thumbnailRequests as IList<Models.ThumbnailRequestInfo> ?? thumbnailRequests.ToList();
            return CreateThumbnailsAsync(new Models.ThumbnailRequest(fileId, thumbnailRequestInfos.ToList()));
        }

        public async Task<IEnumerable<IThumbnail>> CreateThumbnailsAsync(ObsaDex.CloudServices.Api.Models.ThumbnailRequest thumbnailRequest)
        {
            var request = new RestRequest(_thumbnailApiUrl, System.Net.Http.HttpMethod.Post);
            request.AddHeader("Accept", "application/json");
            request.AddJsonBody(thumbnailRequest);
            var thumbnails = new List<IThumbnail>();
            // Each iteration awaits its own metadata lookup, so three requested thumbnails cost
            // three sequential metadata calls before the single POST.
            foreach (var thumbnailInfo in thumbnailRequest.Thumbnails)
            {
                var thumbnailUrl = await GetThumbnailUrlAsync(thumbnailRequest.FileId, thumbnailInfo.Folder, thumbnailInfo.FileName).ConfigureAwait(false);
                thumbnails.Add(new Thumbnail(thumbnailUrl.AbsoluteUri) { FileId = thumbnailRequest.FileId, Folder = thumbnailInfo.Folder, FileName = thumbnailInfo.FileName });
            }
            // The POST is sent only after every URL has resolved, so a failing metadata lookup
            // means no creation request is made.
            var response = await _thumbnailClient.AuthenticateAndExecuteTaskAsync(request, _oauth2AccessTokenProvider).ConfigureAwait(false);
            HandleErrorResponses(response, thumbnailRequest.FileId);

            return thumbnails;
        }

        public async Task<IThumbnail> GetThumbnailAsync(string fileId, string folder, string fileName)
        {
            var thumbnailUrl = await GetThumbnailUrlAsync(fileId, folder, fileName).ConfigureAwait(false);
            return new Thumbnail(thumbnailUrl.AbsoluteUri) { FileId = fileId, Folder = folder, FileName = fileName };
        }

        private async Task<Uri> GetThumbnailUrlAsync(string fileId, string folder, string fileName)
        {
            var rootContainer = await GetRootBlobContainerUrlAsync(fileId).ConfigureAwait(false);

            // A null, empty or whitespace-only folder is treated as absent, and the file name goes
            // straight under the root container.
            if (!string.IsNullOrWhiteSpace(folder))
            {
                return new Uri(new Uri(rootContainer), $"{folder}/{fileName}");
            }
            return new Uri(new Uri(rootContainer), fileName);
        }

        private static void HandleErrorResponses(IRestResponse response, string fileId)
        {
            switch (response.StatusCode)
            {
                // Only 202 Accepted counts as success; every other status, including 200 OK,
                // reaches a throw.
                case System.Net.HttpStatusCode.Accepted:
                    break;
                case System.Net.HttpStatusCode.Unauthorized:
                    throw new ObsaDex.CloudServices.Api.Apis.Errors.UnauthorizedException(response.ToErrorString());
                case WebDAVStatusCodes.UnprocessableEntity:
                    throw new RequestFormatException(response.ToErrorString());
                case System.Net.HttpStatusCode.NotFound:
                    throw new ObsaDex.CloudServices.Api.Apis.Exceptions.IdNotFoundException(response.ToErrorString());
                case System.Net.HttpStatusCode.Forbidden:
                    throw new ObsaDex.CloudServices.Api.Apis.Exceptions.ForbiddenException(response.ToErrorString());
                default:
                    // The message carries the file id but not the response details.
                    throw new ObsaDex.CloudServices.Api.Apis.Exceptions.ThumbnailApiException($"Failure occured while creating thumbnail for file id : {fileId}");
            }
        }

        private async Task<string> GetRootBlobContainerUrlAsync(string fileId)
        {
            var metadataResponse = await _fileMetadataApi.GetAsync(fileId).ConfigureAwait(false);
            var contentUrl = metadataResponse.ContentUrl;

            return contentUrl.AbsoluteUri.Remove(contentUrl.AbsoluteUri.Length - contentUrl.Segments.Last().Length);
        }
    }
}
