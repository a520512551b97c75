using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using RestSharp.Portable;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
	/// <summary>
	/// The public interface that an application (the library consumer) can use to communicate with library-api's /api/v1/captures endpoints.
	/// </summary>
	public class CapturesApi : BaseApi, ICapturesApi
	{
		/// <summary>
		/// Constructor for the Captures API
		/// </summary>
		/// <param name="accessTokenProvider">Delegate to get the access token used in requests to the service</param>
		/// <param name="config">Setting for the API</param>
		public CapturesApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config) : base(accessTokenProvider, config, "/api/v1", true)
		{
		}

		/// <summary>
		/// Asynchronously get list of captures using the default pagination options and the authenticated user's ObsaDex Id
		/// </summary>
		/// <returns>The Captures List containing publish data</returns>
		public Task<CaptureListing> ListCapturesAsync()
		{
			return ListCapturesAsync(null, CapturesApiPaginationOption.Default());
		}

		/// <summary>
		/// Asynchronously get list of captures using the provided pagination options and the authenticated user's ObsaDex Id
		/// </summary>
		/// <param name="pagination">Options for pagination on the request</param>
		/// <returns>The Captures List containing publish data</returns>
		public Task<CaptureListing> ListCapturesAsync(CapturesApiPaginationOption pagination)
		{
			return ListCapturesAsync(null, pagination);
		}

		/// <summary>
		/// Asynchronously get list of captures using the default pagination options and the provided ObsaDex Id
		/// </summary>
		/// <param name="obsaDexId">ObsaDex Id of the account to get the capture list for. Providing null or and empty string will get the list of the authenticated user's captures</param>
		/// <returns>The Captures List containing publish data</returns>
		public Task<CaptureListing> ListCapturesAsync(string obsaDexId)
		{
			return ListCapturesAsync(obsaDexId, CapturesApiPaginationOption.Default());
		}

		/// <summary>
		/// Asynchronously get list of captures using the provided pagination options and ObsaDex Id
		/// </summary>
		/// <param name="obsaDexId">ObsaDex Id of the account to get the capture list for. Providing null or and empty string will get the list of the authenticated user's captures</param>
		/// <param name="pagination">Options for pagination on the requests</param>
		/// <returns>The Captures List containing publish data</returns>
		public Task<CaptureListing> ListCapturesAsync(string obsaDexId, CapturesApiPaginationOption pagination)
		{
			var request = CreateListCapturesRequest(obsaDexId, pagination);

			return RestClient.AuthenticateAndExecuteTaskAsync<CaptureListing>(request, _accessTokenProvider)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.OK);
					
					if (response.Data == null || response.Data.Publishes == null)
					{
						throw new DeserializationFailureException("Failed to deserialize CaptureListing from response");
					}

					return response.Data;
				});
		}

		/// <summary>
		/// Get the details for a capture, if it is published.
		/// </summary>
		/// <param name="publishId">Publish Id of the capture to return details for.</param>
		/// <returns>CaptureDetail object containing all of the details for the specific publish</returns>
		public Task<CaptureDetail> GetCaptureDetailAsync(string publishId)
		{
			return GetCaptureDetailAsync(null, publishId);
		}
		/// <summary>
		/// Get the details for a capture by using the publish id, if it is published.
		/// </summary>
		/// <param name="obsaDexId">ObsaDexId of account that owns the capture to get details for. Providing null or and empty string will get the authenticated user's captures</param>
		/// <param name="publishId">Publish Id of the capture to return details for.</param>
		/// <returns>CaptureDetail object containing all of the details for the specific publish</returns>
		public Task<CaptureDetail> GetCaptureDetailAsync(string obsaDexId, string publishId)
		{
			var request = CreateCaptureDetailRequest(obsaDexId, publishId);

			return RestClient.AuthenticateAndExecuteTaskAsync<CaptureDetail>(request, _accessTokenProvider)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.OK);

					if (response.Data == null || string.IsNullOrWhiteSpace(response.Data.PublishId))
					{
						throw new DeserializationFailureException("Failed to deserialize CaptureDetail from response");
					}
					return response.Data;
				});
		}

		/// <summary>
		/// Publish one or more captures to one or more destinations.
		/// </summary>
		/// <param name="request">The list of requests to create publishes for</param>
		/// <returns>A list of objects containing the job Id and any warnings for the respective publish request</returns>
		public Task<CapturePublishResponse> PublishCapturesAsync(CapturePublishRequest request)
		{
			return PublishCapturesAsync(null, request);
		}

		/// <summary>
		/// Publish one or more captures to one or more destinations.
		/// </summary>
		/// <param name="obsaDexId">ObsaDexId of account to publish captures for. Providing null or and empty string will publish captures for the authenticated user</param>
		/// <param name="request">The list of requests to create publishes for</param>
		/// <returns>A list of objects containing the job Id and any warnings for the respective publish request</returns>
		public Task<CapturePublishResponse> PublishCapturesAsync(string obsaDexId, CapturePublishRequest request)
		{
			var restRequest = CreatePublishCapturesRequest(obsaDexId, request);
			return RestClient.AuthenticateAndExecuteTaskAsync<CapturePublishResponse>(restRequest, _accessTokenProvider)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.Accepted);

					if (response.Data == null || response.Data.Jobs == null 
						|| response.Data.Jobs.Count < 1)
					{
						throw new DeserializationFailureException("Failed to deserialize CapturePublishResponse from the response");
					}

					return response.Data;
				});
		}

		/// <summary>
		/// Delete only the publish
		/// </summary>
		/// <param name="publishId">The publish id of the publish to delete</param>
		/// <returns>True is the request succeeded</returns>
		public Task<bool> DeleteCaptureAsync(string publishId)
		{
			return DeleteCaptureAsync(null, publishId);
		}

		/// <summary>
		/// Delete the publish.
		/// </summary>
		/// <param name="obsaDexId">ObsaDexId of the account that owns the publish to delete. Providing null or empty string will delete the publish from the authenticated user's library</param>
		/// <param name="publishId">The publish id of the publish to delete</param>
		/// <returns>True is the request succeeded</returns>
		public Task<bool> DeleteCaptureAsync(string obsaDexId, string publishId)
		{
			var request = CreateDeleteCaptureRequest(obsaDexId, publishId);
			return RestClient.AuthenticateAndExecuteTaskAsync<CapturePublishResponse>(request, _accessTokenProvider)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.NoContent);

					return true;
				});

		}

		private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
		{
			if (response.StatusCode == HttpStatusCode.NotFound)
			{
				throw new PublishDoesNotExistException(response.ToErrorString());
			}
			if (response.StatusCode == HttpStatusCode.Unauthorized)
			{
				throw new Errors.UnauthorizedException(response.ToErrorString());
			}
			if (!expected.ToList().Contains(response.StatusCode))
			{
				var newExceptionToSupportV4 = new LibraryApiException(response.ToErrorString());
				newExceptionToSupportV4.Data.Add(LibraryApi.ResponseHttpStatusCodeKey, response.StatusCode);
				throw newExceptionToSupportV4;
			}
		}

		private static RestRequest CreateListCapturesRequest(string obsaDexId, CapturesApiPaginationOption pagination)
		{
			var request = new RestRequest
			{
				Resource = "captures/{obsaDexId}",
				Method = System.Net.Http.HttpMethod.Get,
				Serializer = new global::RestSharp.Portable.Serializers.JsonSerializer()
			};

			request.AddUrlSegment("obsaDexId", string.IsNullOrWhiteSpace(obsaDexId) ? "me" : obsaDexId);
			if (pagination.HasStartIndex())
			{
				request.AddParameter("startIndex", pagination.StartIndex);
			}

			if (pagination.HasTakeValue())
			{
				request.AddParameter("take", pagination.Take);
			}

			return request;
		}

		private static RestRequest CreateCaptureDetailRequest(string obsaDexId, string publishId)
		{
			if (string.IsNullOrWhiteSpace(publishId))
			{
				throw new ArgumentException("The publish id cannot be null or empty", "publishId");
			}

			var request = new RestRequest
			{
				Resource = "captures/{obsaDexId}/publishes/{publishId}",
				Method = System.Net.Http.HttpMethod.Get,
				Serializer = new global::RestSharp.Portable.Serializers.JsonSerializer()
			};

			request.AddUrlSegment("obsaDexId", string.IsNullOrWhiteSpace(obsaDexId) ? "me" : obsaDexId);
			request.AddUrlSegment("publishId", publishId);

			return request;
		}

		private static RestRequest CreatePublishCapturesRequest(string obsaDexId, CapturePublishRequest request)
		{
			if (request.PublishRequests.Count < 1)
			{
				throw new ArgumentException("The list of publish requests cannot be empty", "request");
			}

			if (request.PublishRequests.Any(r => string.IsNullOrWhiteSpace(r.ObsaDexFileId)))
			{
				throw new ArgumentException("The file id cannot be null or empty", "request");
			}

			var restRequest = new RestRequest
			{
				Resource = "captures/{obsaDexId}/publishes",
				Method = System.Net.Http.HttpMethod.Post,
				Serializer = new global::RestSharp.Portable.Serializers.JsonSerializer()
			};

			restRequest.AddUrlSegment("obsaDexId", string.IsNullOrWhiteSpace(obsaDexId) ? "me" : obsaDexId);
			restRequest.AddJsonBody(request);
			
			return restRequest;
		}

		private static RestRequest CreateDeleteCaptureRequest(string obsaDexId, string publishId)
		{
			if (string.IsNullOrWhiteSpace(publishId))
			{
				throw new ArgumentException("The publish id cannot be null or empty", "publishId");
			}

			var request = new RestRequest
			{
				Resource = "captures/{obsaDexId}/publishes/{publishId}",
				Method = System.Net.Http.HttpMethod.Delete,
				Serializer = new global::RestSharp.Portable.Serializers.JsonSerializer()
			};

			request.AddUrlSegment("obsaDexId", string.IsNullOrWhiteSpace(obsaDexId) ? "me" : obsaDexId);
			request.AddUrlSegment("publishId", publishId);

			return request;
		}
	}
}
