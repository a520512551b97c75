/*
 * Wraps the file metadata REST endpoints. Each public method builds a RestRequest, sends it
 * through one RestClient rooted at api/v5 under the given base URL, and passes the response to
 * HandleErrorResponses before shaping the result. Only SetAsync needs the OAuth token provider: it
 * checks it for null and hands it to AuthenticateAndExecuteTaskAsync, while the other calls use
 * ExecuteAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp.Portable;
using RestSharp.Portable.Serializers;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using JsonSerializer = RestSharp.Portable.Serializers.JsonSerializer;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	public class FileMetadataApi : IFileMetadataApi
	{
		/// <summary>
		/// Copied into a local constant because a switch case label must be a constant expression.
		/// </summary>
		private const HttpStatusCode UnprocessableEntity = WebDAVStatusCodes.UnprocessableEntity;

		/// <summary>
		/// May be null, since the constructor does not check it; only SetAsync requires it.
		/// </summary>
		private readonly IOauth2AccessTokenProvider _oauth2AccessTokenProvider;
		private readonly IRestClient _restClient;

		public FileMetadataApi(IOauth2AccessTokenProvider oauth2AccessTokenProvider, Uri metadataApiBaseUrl)
		{
			_oauth2AccessTokenProvider = oauth2AccessTokenProvider;
			// Standard Uri resolution applies here: if the base URL path does not end in a slash,
			// its last segment is replaced by api/v5 rather than having api/v5 appended to it.
			_restClient = RestClientFactory.Create(new Uri(metadataApiBaseUrl, "api/v5").AbsoluteUri, oauth2AccessTokenProvider);
		}

		public Task<MetadataResponse> GetAsync(string id)
		{
			var request = new RestRequest(id, HttpMethod.Get) { Serializer = new JsonSerializer() }
				.AddHeader("Accept", "application/json");

			return _restClient
				.ExecuteAsync(request)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.OK);
					return JsonConvert.DeserializeObject<MetadataResponse>(response.Content());
				});
		}

		/// <summary>
		/// All ids go in one comma-joined ids parameter. Items whose status is not Ok are dropped,
		/// so the list can be shorter than the ids given, and nothing shows which ones failed.
		/// </summary>
		public Task<List<MetadataResponse>> GetAsync(IEnumerable<string> ids)
		{
			var request = new RestRequest("batchQuery", HttpMethod.Post) { Serializer = new JsonSerializer() }
				.AddHeader("Accept", "application/json")
				.AddParameter("ids", string.Join(",", ids));

			return _restClient
				.ExecuteAsync<List<MultipleMetadataResponse>>(request)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.OK);
					return response
						.Data
						.Where(r => r.StatusCode == BatchItemResultStatusEnum.Ok)
						.Select(r => r.Result)
						.ToList();
				});
		}

		public Task SetAsync(string id, MetadataEntry metadata)
		{
			return SetAsync(id, new List<MetadataEntry> { metadata });
		}

		/// <summary>
		/// The only call routed through AuthenticateAndExecuteTaskAsync. It throws
		/// InvalidOperationException before building any request when no token provider was given.
		/// </summary>
		public Task SetAsync(string id, IEnumerable<MetadataEntry> metadata)
		{
			if (_oauth2AccessTokenProvider == null)
			{
				throw new InvalidOperationException("Set calls to Metadata API requires an AccessTokenProvider.");
			}

			var request = new RestRequest("{id}/metadata", HttpMethod.Put) { Serializer = new JsonSerializer() }
				.AddHeader("Accept", "application/json")
				.AddUrlSegment("id", id)
				.AddBody(metadata);

			return _restClient
				.AuthenticateAndExecuteTaskAsync(request, _oauth2AccessTokenProvider)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.OK);
					return response;
				});
		}

		public Task UpdateFromXmpAsync(string id, string xmpId)
		{
			var request = new RestRequest("{id}/xmp", HttpMethod.Put) { Serializer = new JsonSerializer() }
				.AddHeader("Accept", "application/json")
				.AddUrlSegment("id", id)
				.AddBody(new { xmpId });

			return _restClient
				.ExecuteAsync(request)
				.ContinueAndPropagateExceptions(response =>
				{
					// Success here means 204 No Content, so a 200 reply still throws
					// FileMetadataApiException.
					HandleErrorResponses(response, HttpStatusCode.NoContent);
					// The value only gives the continuation a result; callers get a plain Task.
					return true;
				});
		}

		/// <summary>
		/// The specific cases take priority over expected: 401, 422, 404 and 403 always throw their
		/// own exception types, even if listed as expected. Any other code not in expected throws
		/// FileMetadataApiException.
		/// </summary>
		private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
		{
			switch (response.StatusCode)
			{
				case HttpStatusCode.Unauthorized:
					throw new UnauthorizedException(response.ToErrorString());
				case UnprocessableEntity:
					throw new RequestFormatException(response.ToErrorString());
				case HttpStatusCode.NotFound:
					throw new Exceptions.IdNotFoundException(response.ToErrorString());
				case HttpStatusCode.Forbidden:
					throw new Exceptions.ForbiddenException(response.ToErrorString());
				default:
					if (!expected.Contains(response.StatusCode))
						throw new FileMetadataApiException(response.ToErrorString());

					break;
			}
		}
	}
}
