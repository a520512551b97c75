using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;

using RestSharp.Portable;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
	/// <summary>
	/// Api for presentation end points
	/// </summary>
	public class UserApi : BaseApi, IUserApi
	{
		/// <summary>
		/// Constructs a UserApi
		/// </summary>
		/// <param name="accessTokenProvider">user's current access token provider</param>
		/// <param name="config">api configuration</param>
		public UserApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
			: base(accessTokenProvider, config, "api/v1/user", true)
		{
		}

		/// <summary>
		/// Ensures that a user represented by a ObsadexId is provisioned
		/// </summary>
		/// <param name="obsaDexId">The ObsaDex ID of the user.</param>
		public async Task<bool> EnsureUserIsProvisionedByObsaDexIdAsync(string obsaDexId)
		{
			var request = new RestRequest
			{
				Method = HttpMethod.Post
			};

			request.AddJsonBody(new ProvisionUserRequest
			{
				ObsaDexId = obsaDexId
			});

			IRestResponse<ProvisionUserResponse> response = await RestClient.ExecuteAsync<ProvisionUserResponse>(request).ConfigureAwait(false);
			HandleErrorResponse(response);

			return true;
		}

		/// <summary>
		/// Ensures that a user is provisioned in the service
		/// </summary>
		/// <param name="emailAddress">The email address of the user.</param>
		/// <param name="displayName">The display name of the user.</param>
		/// <returns>A ProvisionUserResponse containing the ObsadexId of the created user</returns>
		public async Task<ProvisionUserResponse> EnsureUserIsProvisionedAsync(string emailAddress, string displayName = null)
		{
			var request = new RestRequest
			{
				Method = HttpMethod.Post
			};

			request.AddJsonBody(new ProvisionUserRequest
			{
				EmailAddress = emailAddress,
				DisplayName = displayName
			});

			IRestResponse<ProvisionUserResponse> response = await RestClient.ExecuteAsync<ProvisionUserResponse>(request).ConfigureAwait(false);
			HandleErrorResponse(response);

			return response.Data;
		}

		/// <summary>
		/// Gets the profile for the user
		/// </summary>
		/// <returns>PresentProfile</returns>
		public async Task<PresentProfile> GetProfileAsync()
		{
			var request = new RestRequest("Profile");

			IRestResponse<PresentProfile> response = await RestClient.ExecuteAsync<PresentProfile>(request).ConfigureAwait(false);
			HandleErrorResponse(response);

			return response.Data;
		}

		/// <summary>
		/// Gets all the videos created by the user
		/// </summary>
		/// <param name="getOwnedVideosRequest">get owned videos request</param>
		/// <returns>Owned videos</returns>
		public async Task<List<MediaDetails>> GetOwnedVideosAsync(GetOwnedVideosRequest getOwnedVideosRequest)
		{
			if (getOwnedVideosRequest == null)
				throw new ArgumentNullException("getOwnedVideosRequest", "getOwnedVideosRequest cannot be null");

			string obsaDexId = getOwnedVideosRequest.ObsaDexId;

			// the ownedvideos endpoint is given the id from the access token instead of "me"
			if (getOwnedVideosRequest.ObsaDexId == "me" || string.IsNullOrWhiteSpace(getOwnedVideosRequest.ObsaDexId))
			{
				var token = await _accessTokenProvider.GetAccessTokenAsync().ConfigureAwait(false);
				obsaDexId = token.ObsadexId;
			}

			var request = new RestRequest("{id}/ownedvideos");
			request.AddUrlSegment("id", obsaDexId);

			if (getOwnedVideosRequest.Take.HasValue)
			{
				request.AddQueryParameter("take", getOwnedVideosRequest.Take.Value.ToString(CultureInfo.InvariantCulture));
			}

			if (!string.IsNullOrWhiteSpace(getOwnedVideosRequest.From))
			{
				request.AddQueryParameter("from", getOwnedVideosRequest.From);
			}

			if (getOwnedVideosRequest.IsDownloadable.HasValue)
			{
				string value = getOwnedVideosRequest.IsDownloadable.Value ? "downloadable" : "notdownloadable";
				request.AddQueryParameter("matchTags", value);
			}

			IRestResponse<List<MediaDetails>> response = await RestClient.ExecuteAsync<List<MediaDetails>>(request).ConfigureAwait(false);
			HandleErrorResponse(response);

			return response.Data;
		}

		/// <summary>
		/// Gets groups the user is a member of
		/// </summary>
		/// <param name="getUserGroupsRequest">get user groups request</param>
		/// <returns>a list of group responses</returns>
		public async Task<List<GroupResponse>> GetGroupsAsync(GetUserGroupsRequest getUserGroupsRequest)
		{
			if (getUserGroupsRequest == null)
				throw new ArgumentNullException("getUserGroupsRequest", "getUserGroupsRequest cannot be null");

			string obsaDexId = getUserGroupsRequest.ObsaDexId;
			if (getUserGroupsRequest.ObsaDexId == "me" || string.IsNullOrWhiteSpace(getUserGroupsRequest.ObsaDexId))
			{
				var token = await _accessTokenProvider.GetAccessTokenAsync().ConfigureAwait(false);
				obsaDexId = token.ObsadexId;
			}

			var request = new RestRequest("{id}/groups");
			request.AddUrlSegment("id", obsaDexId);

			if (getUserGroupsRequest.Take.HasValue)
			{
				request.AddQueryParameter("take", getUserGroupsRequest.Take.Value.ToString(CultureInfo.InvariantCulture));
			}

			if (!string.IsNullOrWhiteSpace(getUserGroupsRequest.From))
			{
				request.AddQueryParameter("from", getUserGroupsRequest.From);
			}

			IRestResponse<List<GroupResponse>> response = await RestClient.ExecuteAsync<List<GroupResponse>>(request).ConfigureAwait(false);
			HandleErrorResponse(response);

			return response.Data;
		}

		private static void HandleErrorResponse(IRestResponse response)
		{
			switch (response.StatusCode)
			{
				case HttpStatusCode.Created:
				case HttpStatusCode.OK:
					return;
				case HttpStatusCode.Unauthorized:
					throw new UnauthorizedUserException("user is not authorized");
				case HttpStatusCode.BadRequest:
				case HttpStatusCode.NotFound:
					throw new EntityNotFoundException("user was not found");
				default:
					throw new PresentApiException(string.Format("request failed with status code: {0} content: {1}", response.StatusCode, response.Content()));
			}
		}
	}
}
