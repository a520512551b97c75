/*
 * Wraps the library service's REST endpoints in task-returning methods. Each public method checks
 * its arguments synchronously, builds a RestRequest against a resource path relative to the base
 * class's "/api/v1" prefix, and sends it through RestClient with the access token provider. The
 * response is then handled in a continuation: a 404 first becomes the call's own not-found
 * exception where one applies, then HandleErrorResponses and VerifyDeserializationSuccess run, and
 * only after both does the code read response.Data. Extra error details travel in exception Data
 * under the two public key strings, and each family of overloads funnels into one full version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.Apis.Library.Ramone;
using ObsaDex.CloudServices.Api.OAuth;
using RestSharp.Portable;
using RestSharp.Portable.Serializers;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
    public class LibraryApi : BaseApi, ILibraryApi
    {
        /// <summary>
        /// Key under which an UpdateAuthCredentialsException's Data carries the href of the
        /// update_auth link, for callers to read.
        /// </summary>
        public static readonly string UpdateAuthenticationUriKey = "UpdateAuthenticationUri";
        /// <summary>
        /// Key under which a LibraryApiException's Data carries the unexpected HttpStatusCode; only
        /// the default branch of HandleErrorResponses sets it.
        /// </summary>
        public static readonly string ResponseHttpStatusCodeKey = "ResponseHttpStatusCode";

        public LibraryApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, "/api/v1", true)
        {
            // Starts at 1, so every destinations query sends assetScaleFactor=1 unless a caller
            // changes it.
            this.AssetScaleFactor = 1;
        }

        /// <summary>
        /// Sent unchanged as the assetScaleFactor query parameter on every destinations listing;
        /// being uint it can never be negative.
        /// </summary>
        public uint AssetScaleFactor { get; set; }

        public Task<List<Destination>> GetUserDestinationsAsync()
        {
            // An empty action array here, and an empty type sequence in the next overload, mean
            // neither filter parameter is added.
            return this.GetUserDestinationsAsync(new DestinationAction[0]);
        }

        public Task<List<Destination>> GetUserDestinationsAsync(params DestinationAction[] requiredSupportedActions)
        {
            return this.GetUserDestinationsAsync(requiredSupportedActions, Enumerable.Empty<DestinationType>());
        }

        public Task<List<Destination>> GetUserDestinationsAsync(params DestinationType[] destinationTypes)
        {
            return this.GetUserDestinationsAsync(Enumerable.Empty<DestinationAction>(), destinationTypes);
        }

        /// <summary>
        /// Both filters are optional: an empty sequence for either argument leaves its parameter
        /// out of the request entirely.
        /// </summary>
        public Task<List<Destination>> GetUserDestinationsAsync(IEnumerable<DestinationAction> requiredSupportedActions, IEnumerable<DestinationType> destinationTypes)
        {
            var request = new RestRequest
            {
                Resource = "destinations",
                Method = HttpMethod.Get,
                Serializer = new JsonSerializer()
            };

            request.AddParameter("assetScaleFactor", this.AssetScaleFactor, ParameterType.QueryString);

            // Materialising the sequence once lets the length check and the serialization share a
            // single enumeration of the caller's sequence.
            DestinationAction[] actions = requiredSupportedActions.ToArray();
            if (actions.Length > 0)
            {
                // An action with no string mapping throws ArgumentOutOfRangeException here,
                // directly from this method, before any request is sent.
                request.AddParameter("actions", SerializeActionsToCommaSeparatedList(actions), ParameterType.QueryString);
            }

            DestinationType[] destinationTypesArray = destinationTypes.ToArray();
            if (destinationTypesArray.Length > 0)
            {
                // String.Join writes each DestinationType by its enum member name, unlike actions,
                // which use the hand-written lower-case strings.
                request.AddParameter("destinationTypes", String.Join(",", destinationTypesArray));
            }

            Task<IRestResponse<List<DestinationResponseModel>>> requestTask =
                this.RestClient.AuthenticateAndExecuteTaskAsync<List<DestinationResponseModel>>(request, this._accessTokenProvider);

            return requestTask.ContinueAndPropagateExceptions(
                response =>
                {
                    // Status checks run before Data is read, so an error body is never mapped as a
                    // destination list.
                    HandleErrorResponses(response, HttpStatusCode.OK);
                    VerifyDeserializationSuccess(response, HttpStatusCode.OK);
                    // Each model is converted on its own; unknown types or actions become
                    // placeholder enum values instead of failing the whole list.
                    return response.Data.Select(ConvertResponseToDestination).ToList();
                });
        }

        /// <summary>
        /// Maps each action to its wire name and joins the names with commas, e.g. Share and
        /// Publish give "share,publish". The mapping runs lazily, so a value without a case, such
        /// as NotSet, throws while String.Join enumerates.
        /// </summary>
        private static string SerializeActionsToCommaSeparatedList(IEnumerable<DestinationAction> actions)
        {
            return String.Join(",", actions.Select(a =>
            {
                switch (a)
                {
                    case DestinationAction.Share:
                        return "share";
                    case DestinationAction.List:
                        return "list";
                    case DestinationAction.Publish:
                        return "publish";
                    case DestinationAction.IsRelay:
                        return "isRelay";
                    case DestinationAction.Captures:
                        return "captures";
                    default:
                        throw new ArgumentOutOfRangeException("actions", string.Format("The destination action {0} was out of range and cannot be serialized", a));
                }
            }));
        }

        /// <summary>
        /// Type parsing ignores case. A string that matches no enum member becomes
        /// DestinationType.Unknown, and the original text is still kept in DestinationTypeRawValue.
        /// </summary>
        private static Destination ConvertResponseToDestination(DestinationResponseModel responseModel)
        {
            DestinationType destinationType;
            if (!Enum.TryParse(responseModel.DestinationType, true, out destinationType))
            {
                destinationType = DestinationType.Unknown;
            }
            return new Destination
            {
                Description = responseModel.Description,
                AccountName = responseModel.AccountName,
                DestinationId = responseModel.DestinationId,
                Logo = responseModel.Logo,
                LogoScaleFactor = responseModel.LogoScaleFactor,
                BannerLogo = responseModel.BannerLogo,
                BannerLogoScaleFactor = responseModel.BannerLogoScaleFactor,
                Name = responseModel.Name,
                ValidActions = responseModel.ValidActions.Select((action) =>
                {
                    // Each action string is parsed ignoring case, so "publish" yields
                    // DestinationAction.Publish; an unrecognised string becomes NotSet instead of
                    // throwing.
                    DestinationAction validAction;
                    return Enum.TryParse(action, true, out validAction) ?
                        validAction : DestinationAction.NotSet;
                })
                    .ToList(),
                Attributes = responseModel.Attributes,
                DestinationType = destinationType,
                DestinationTypeRawValue = responseModel.DestinationType,
            };
        }

        /// <summary>
        /// Both checks throw ArgumentException directly from the call, not through the returned
        /// task, so callers see them before any await.
        /// </summary>
        public Task<PutFileResponse> PutFileInDestinationAsync(PutFileRequest request)
        {
            if (request.PublishRequests.Count < 1)
            {
                throw new ArgumentException("The destinations list cannot be empty", "request");
            }

            // Every entry must carry a non-blank file id; a single blank entry rejects the whole
            // request.
            if (request.PublishRequests.Any(d => String.IsNullOrWhiteSpace(d.ObsaDexFileId)))
            {
                throw new ArgumentException("The file id cannot be null or empty", "request");
            }

            var restRequest = new RestRequest
            {
                Resource = "publishes",
                Method = HttpMethod.Post,
                Serializer = new JsonSerializer()
            };

            // The whole PutFileRequest object is serialized as the JSON body, using the
            // JsonSerializer set above.
            restRequest.AddBody(request);

            Task<IRestResponse<PutFileResponse>> requestTask =
                this.RestClient.AuthenticateAndExecuteTaskAsync<PutFileResponse>(restRequest, this._accessTokenProvider);

            return requestTask.ContinueAndPropagateExceptions(response =>
            {
                // Both OK and Accepted count as success, and either must deserialize to a
                // PutFileResponse; any other status throws.
                HandleErrorResponses(response, HttpStatusCode.OK, HttpStatusCode.Accepted);
                VerifyDeserializationSuccess(response, HttpStatusCode.OK, HttpStatusCode.Accepted);
                return response.Data;
            });
        }

        /// <summary>
        /// A publish type string that cannot be parsed falls back to PublishType.File, not to an
        /// unknown value.
        /// </summary>
        private PublishSummary ConvertResponseToPublishSummary(PublishSummaryResponseModel summary)
        {
            PublishType publishType;
            return new PublishSummary
            {
                PublishId = summary.PublishId,
                PublishType = Enum.TryParse(summary.PublishType, true, out publishType) ? publishType : PublishType.File,
                ThumbnailUrl = summary.ThumbnailUrl,
                Title = summary.Title,
                FileName = summary.FileName
            };
        }

        public Task<PublishListing> ListPublishesAsync(string destinationId)
        {
            // The full overload skips a null folder, so this listing is not narrowed by folder.
            return this.ListPublishesAsync(destinationId, null, LibraryApiPaginationOption.Default());
        }

        public Task<PublishListing> ListPublishesAsync(string destinationId,
            LibraryApiPaginationOption pagination)
        {
            return this.ListPublishesAsync(destinationId, null, pagination);
        }

        public Task<PublishListing> ListPublishesAsync(string destinationId, string folder)
        {
            return this.ListPublishesAsync(destinationId, folder, LibraryApiPaginationOption.Default());
        }

        /// <summary>
        /// Builds GET destinations/{destinationId} with the id substituted, and adds folder,
        /// startIndex and take only when each is supplied.
        /// </summary>
        public Task<PublishListing> ListPublishesAsync(string destinationId, string folder, LibraryApiPaginationOption pagination)
        {
            if (String.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("The destination id cannot be null or empty", "destinationId");
            }

            var request = new RestRequest
            {
                Resource = "destinations/{destinationId}",
                Method = HttpMethod.Get,
                Serializer = new JsonSerializer()
            };
            request.AddUrlSegment("destinationId", destinationId);

            if (!String.IsNullOrWhiteSpace(folder))
            {
                request.AddParameter("folder", folder, ParameterType.QueryString);
            }

            // startIndex and take are added independently, so a caller may set either one alone.
            if (pagination.HasStartIndex())
            {
                request.AddParameter("startIndex", pagination.StartIndex, ParameterType.QueryString);
            }

            if (pagination.HasTakeValue())
            {
                request.AddParameter("take", pagination.Take, ParameterType.QueryString);
            }

            Task<IRestResponse<PublishListingResponseModel>> requestTask =
                this.RestClient.AuthenticateAndExecuteTaskAsync<PublishListingResponseModel>(request, this._accessTokenProvider);

            return requestTask.ContinueAndPropagateExceptions(
                response =>
                {
                    // The 404 check must come before HandleErrorResponses, which would otherwise
                    // report a 404 as a generic LibraryApiException.
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        throw new DestinationDoesNotExistException(string.Format("Destination with id {0} does not exist", destinationId));
                    }

                    HandleErrorResponses(response, HttpStatusCode.OK);
                    VerifyDeserializationSuccess(response, HttpStatusCode.OK);
                    // NextPageStartIndex is copied as returned, and each summary is converted
                    // through ConvertResponseToPublishSummary.
                    return new PublishListing
                    {
                        NextPageStartIndex = response.Data.NextPageStartIndex,
                        Publishes = response.Data.Publishes.Select(ConvertResponseToPublishSummary).ToList()
                    };
                });
        }

        /// <summary>
        /// Both ids are required and checked in order, so a blank destination id is reported even
        /// when the publish id is also blank.
        /// </summary>
        public Task<PublishDetail> GetPublishAsync(string destinationId, string publishId)
        {
            if (String.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("The destination id cannot be null or empty", "destinationId");
            }

            if (String.IsNullOrWhiteSpace(publishId))
            {
                throw new ArgumentException("The publish id cannot be null or empty", "publishId");
            }

            var request = new RestRequest
            {
                Resource = "destinations/{destinationId}/publishes/{publishId}",
                Method = HttpMethod.Get,
                Serializer = new JsonSerializer()
            };
            request.AddUrlSegment("destinationId", destinationId);
            request.AddUrlSegment("publishId", publishId);

            Task<IRestResponse<PublishDetail>> requestTask =
                this.RestClient.AuthenticateAndExecuteTaskAsync<PublishDetail>(request, this._accessTokenProvider);

            return requestTask.ContinueAndPropagateExceptions(
                response =>
                {
                    // A 404 becomes PublishDoesNotExistException, with both ids named in the
                    // message.
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        throw new PublishDoesNotExistException(string.Format("Publish with id {0} at destination with id {1} does not exist", publishId, destinationId));
                    }

                    HandleErrorResponses(response, HttpStatusCode.OK);
                    VerifyDeserializationSuccess(response, HttpStatusCode.OK);
                    // A publish whose type the service did not send is taken to be a File.
                    if (response.Data.PublishType == Model.PublishType.NotSet)
                    {
                        response.Data.PublishType = Model.PublishType.File;
                    }
                    return response.Data;
                });
        }

        /// <summary>
        /// Follows the same pattern as GetPublishAsync against jobs/{jobId}, and returns the
        /// deserialized Job as is.
        /// </summary>
        public Task<Job> GetJobAsync(string jobId)
        {
            if (String.IsNullOrWhiteSpace(jobId))
            {
                throw new ArgumentException("The job id cannot be null or empty", "jobId");
            }

            var request = new RestRequest
            {
                Resource = "jobs/{jobId}",
                Method = HttpMethod.Get,
                Serializer = new JsonSerializer()
            };
            request.AddUrlSegment("jobId", jobId);

            Task<IRestResponse<Job>> requestTask =
                this.RestClient.AuthenticateAndExecuteTaskAsync<Job>(request, this._accessTokenProvider);

            return requestTask.ContinueAndPropagateExceptions(
                response =>
                {
                    // A 404 becomes JobDoesNotExistException ahead of the generic status handling.
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        throw new JobDoesNotExistException(string.Format("Job with id {0} does not exist", jobId));
                    }

                    HandleErrorResponses(response, HttpStatusCode.OK);
                    VerifyDeserializationSuccess(response, HttpStatusCode.OK);
                    return response.Data;
                });
        }

        /// <summary>
        /// Resolves only to true; every failure surfaces as an exception, so the bool never carries
        /// a negative result.
        /// </summary>
        public Task<bool> RemoveDestinationAsync(string destinationId)
        {
            if (string.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("The destination id cannot be null or empty", "destinationId");
            }

            var request = new RestRequest()
            {
                Resource = "destinations/{destinationId}",
                Method = HttpMethod.Delete,
                Serializer = new JsonSerializer()
            };
            request.AddUrlSegment("destinationId", destinationId);

            // No body is deserialized for the delete; only the response status is examined.
            Task<IRestResponse> requestTask = this.RestClient.AuthenticateAndExecuteTaskAsync(request, this._accessTokenProvider);

            return requestTask.ContinueAndPropagateExceptions(response =>
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new DestinationDoesNotExistException(string.Format("Destination with id {0} does not exist", destinationId));
                }

                // Only 204 No Content counts as success, so even a 200 throws LibraryApiException.
                HandleErrorResponses(response, HttpStatusCode.NoContent);
                return true;
            });
        }

        /// <summary>
        /// Throws for any status not listed in expected, with two special cases: 401 always throws
        /// UnauthorizedException, even if listed, and 409 first gives the Link header a chance to
        /// raise UpdateAuthCredentialsException. Example: a 500 with OK expected goes to the
        /// default branch and throws LibraryApiException with Data[ResponseHttpStatusCodeKey] set
        /// to InternalServerError.
        /// </summary>
        private static void HandleErrorResponses(IRestResponse response,
            params HttpStatusCode[] expected)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                case HttpStatusCode.Conflict:
                    ThrowUpdateAuthCredentialsExceptionIfUpdateAuthLinkHeaderPresent(response);

                    if (!expected.ToList().Contains(response.StatusCode))
                    {
                        throw new LibraryApiException(response.ToErrorString());
                    }

                    break;
                default:
                    if (!expected.ToList().Contains(response.StatusCode))
                    {
                        var exception = new LibraryApiException(response.ToErrorString());
                        exception.Data[ResponseHttpStatusCodeKey] = response.StatusCode;
                        throw exception;
                    }

                    break;
            }
        }

        /// <summary>
        /// Acts only when the status is one of the expected ones; in that case a null Data means
        /// the body could not be mapped to T. Other statuses are left to HandleErrorResponses,
        /// which every caller runs first.
        /// </summary>
        private static void VerifyDeserializationSuccess<T>(IRestResponse<T> response, params HttpStatusCode[] expected)
            where T : class
        {
            if (expected.Contains(response.StatusCode) && response.Data == null)
            {
                throw new DeserializationFailureException(string.Format("Failed to deserialize server response to type {0}", typeof(T).Name));
            }
        }

        /// <summary>
        /// Joins all Link header values with commas so WebLinkParser sees one serialized header,
        /// then takes the first link whose relation types include update_auth, compared ignoring
        /// case.
        /// </summary>
        private static void ThrowUpdateAuthCredentialsExceptionIfUpdateAuthLinkHeaderPresent(IRestResponse response)
        {
            var linkHeadersCollection = response.Headers.SingleOrDefault(header => header.Key.Equals("Link"));

            // Parsing happens only when a Link header with a value was found; otherwise the method
            // returns and the caller goes on with its status check.
            if (linkHeadersCollection.Value != null)
            {
                var updateAuthUri = WebLinkParser.ParseLinks(resourceUri: null,
                                                        serializedLinkHeaders: string.Join(",", linkHeadersCollection.Value))
                                            .FirstOrDefault(link => link.RelationTypes.Any(relation => string.Equals(relation,"update_auth",StringComparison.OrdinalIgnoreCase)));

                if (updateAuthUri != null)
                {
                    // The response content becomes the exception message and the link's href goes
                    // into Data, so callers get both.
                    var exception = new UpdateAuthCredentialsException(response.Content());

                    exception.Data[UpdateAuthenticationUriKey] = updateAuthUri.HRef;

                    throw exception;
                }
            }
        }
    }

    /// <summary>
    /// Base type for this client's service errors; PublishDoesNotExistException derives from it, so
    /// one catch of this type covers both.
    /// </summary>
    public class LibraryApiException : Exception
    {
        public LibraryApiException()
        {
        }

        public LibraryApiException(string message)
            : base(message)
        {
        }

        public LibraryApiException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Raised by GetPublishAsync when the service answers 404 for a publish.
    /// </summary>
    public class PublishDoesNotExistException : LibraryApiException
    {
        public PublishDoesNotExistException()
        {
        }

        public PublishDoesNotExistException(string message)
            : base(message)
        {
        }

        public PublishDoesNotExistException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
