/*
 * Talks to a versioned storage REST service to create, copy, inspect, reassign, delete and upload
 * files in chunks. The constructor derives a base address, appends "/v6" and builds one client
 * that every method shares. Most public methods validate their arguments synchronously and then
 * build a RestRequest for a "files" resource and send it. In a continuation each method passes the
 * response to HandleErrorResponses with the status codes it treats as success, then deserializes a
 * result where one is returned. A chunked upload runs in order: create the file, PUT its chunks to
 * files/{FileId}, then post to its complete resource, where a Conflict reply becomes
 * MissingChunksException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp.Portable;
using RestSharp.Portable.Serializers;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Api.SystemExtensions;
using ObsaDex.CloudServices.Api.SystemWrapper;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	/// <summary>
	/// This class is a generic implementation of Obsadex Storage API
	/// </summary>
	public class ObsaDexStorageApi : IObsaDexStorageApi
	{
		/// <summary>
		/// Combined with the base address in the constructor, so every relative resource such as
		/// "files/{FileId}" resolves beneath this version path.
		/// </summary>
		private const string _storageApiRelativePath = "/v6";
		/// <summary>
		/// Fixed header name used only by CopyFileAsync, whose hint is a plain string; the other
		/// create methods read the header name from their hint object instead.
		/// </summary>
		private const string _multiplexingHeaderName = "tscmultiplexinghint";
		/// <summary>
		/// Declared const so it can serve as a case label in the switch inside
		/// HandleErrorResponses, which needs compile-time constants.
		/// </summary>
		private const HttpStatusCode UnprocessableEntityStatusCode = WebDAVStatusCodes.UnprocessableEntity;
		/// <summary>
		/// Passed with each request sent through AuthenticateAndExecuteTaskAsync; the chunk-upload
		/// and complete calls use ExecuteAsync and do not pass it.
		/// </summary>
		private readonly IOauth2AccessTokenProvider _accessTokenProvider;
		private readonly IRestClient _restClient;

		public ObsaDexStorageApi(IOauth2AccessTokenProvider oauth2AccessTokenProvider, string storageApiBaseUrl)
		{
			// new Uri throws for a null or malformed address, so a bad storageApiBaseUrl fails
			// here at construction rather than on the first request.
			string baseUrl = new Uri(storageApiBaseUrl).GetBaseUri();
			_accessTokenProvider = oauth2AccessTokenProvider;
			// The single client built here serves every request this instance makes.
			_restClient = RestClientFactory.Create(baseUrl + _storageApiRelativePath, oauth2AccessTokenProvider);
		}

		public Task<NewResult> NewUploadAsync(NewUploadDetails newUploadDetails)
		{
			// Building the request first means a null newUploadDetails throws
			// ArgumentNullException straight to the caller instead of inside the returned task.
			IRestRequest request = CreateNewUploadRequest(newUploadDetails);

			return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider)
				.ContinueAndPropagateExceptions(response =>
				{
					// Only 200 is accepted; any other status throws before Deserialize runs, so a
					// NewResult is parsed only from a successful body.
					HandleErrorResponses(response, HttpStatusCode.OK);
					return Deserialize<NewResult>(response);
				});
		}

		private static RestRequest CreateNewUploadRequest(NewUploadDetails newUploadDetails)
		{
			if (newUploadDetails == null)
			{
				throw new ArgumentNullException("newUploadDetails");
			}

			var request = new RestRequest
			{
				Resource = "files",
				Method = HttpMethod.Post,
				Serializer = new JsonSerializer()
			};
			// Both ParentId and SupportingFileType must be non-blank to use the supporting-file
			// route, e.g. ParentId "p1" and type "caption" give "files/p1/caption"; if either is
			// blank the request stays on "files" and both values are dropped.
			if (!String.IsNullOrWhiteSpace(newUploadDetails.ParentId) &&
				!String.IsNullOrWhiteSpace(newUploadDetails.SupportingFileType))
			{
				request.Resource = "files/{fileId}/{type}";
				request.AddUrlSegment("fileId", newUploadDetails.ParentId);
				request.AddUrlSegment("type", newUploadDetails.SupportingFileType);
			}

			// ParentId and SupportingFileType travel only in the URL, so the body carries just
			// these three values.
			request.AddBody(new
			{
				FileName = newUploadDetails.FileName,
				SharedStorageId = newUploadDetails.SharedStorageId,
				ShouldGenerateAssessment = newUploadDetails.ShouldGenerateAssessment
			});

			// Without a hint no routing header is sent; with one, both the header name and its
			// value come from the hint object.
			if (newUploadDetails.MultiplexingHint != null)
			{
				request.AddHeader(newUploadDetails.MultiplexingHint.GetName(), newUploadDetails.MultiplexingHint.GetValue());
			}
			return request;
		}

		public Task<NewResult> NewUploadFromUrlAsync(NewUploadFromUrlDetails newUploadDetails)
		{
			var request = new RestRequest
			{
				Resource = "files",
				Method = HttpMethod.Post,
				Serializer = new JsonSerializer()
			};
			// Posts to the same "files" resource as NewUploadAsync; only the body differs,
			// carrying the source address as location together with contentType.
			request.AddBody(new
			{
				location = newUploadDetails.FileUrl,
				shouldGenerateAssessment = newUploadDetails.ShouldGenerateAssessment,
				contentType = newUploadDetails.ContentType,
				fileName = newUploadDetails.FileName
			});

			if (newUploadDetails.MultiplexingHint != null)
			{
				request.AddHeader(newUploadDetails.MultiplexingHint.GetName(), newUploadDetails.MultiplexingHint.GetValue());
			}

			return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.OK);
					return Deserialize<NewResult>(response);
				});
		}


		public Task<NewResult> NewUploadFromDestinationAndPublishIdAsync(NewUploadFromDestinationAndPublishDetails newUploadDetails)
		{
			RestRequest request = GetNewUploadFromDestinationAndPublishRequest(newUploadDetails);

			return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.OK);
					return Deserialize<NewResult>(response);
				});
		}

		private static RestRequest GetNewUploadFromDestinationAndPublishRequest(NewUploadFromDestinationAndPublishDetails newUploadDetails)
		{
			var request = new RestRequest
			{
				Resource = "files",
				Method = HttpMethod.Post,
			};
			var body = new
			{
				location = newUploadDetails.DestinationId,
				publishId = newUploadDetails.PublishId,
				shouldGenerateAssessment = newUploadDetails.ShouldGenerateAssessment,
				contentType = newUploadDetails.ContentType
			};
			// Uses AddJsonBody instead of assigning a Serializer and calling AddBody; location
			// here carries DestinationId rather than a URL.
			request.AddJsonBody(body);
			if (newUploadDetails.MultiplexingHint != null)
			{
				request.AddHeader(newUploadDetails.MultiplexingHint.GetName(), newUploadDetails.MultiplexingHint.GetValue());
			}
			return request;
		}

		/// <summary>
		/// Both ids are checked before any request is built; fileId appears in the URL segment and
		/// again in the body, while the new owner goes under the body name newOwnerTsmId.
		/// </summary>
		public Task<FileMetadata> ChangeFileOwnerAsync(string fileId, string newObsaDexId)
		{
			if (String.IsNullOrWhiteSpace(fileId))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
			}
			if (String.IsNullOrWhiteSpace(newObsaDexId))
			{
				throw new ArgumentException("NewObsaDexId cannot be null or whitespace.", "newObsaDexId");
			}

			var request = new RestRequest
			{
				Resource = "files/{FileId}",
				Method = HttpMethod.Put,
				Serializer = new JsonSerializer()
			};
			request.AddUrlSegment("FileId", fileId);
			request.AddBody(new
			{
				fileId = fileId,
				newOwnerTsmId = newObsaDexId
			});

			return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider)
				.ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.OK);
					return Deserialize<FileMetadata>(response);
				});
		}

		/// <summary>
		/// Update a portion of video file
		/// </summary>
		/// <param name="id">Current file</param>
		/// <param name="chunkIndex">Index for this file's chunk in order to set its start offset inside the video file</param>
		/// <param name="stream">Content of each chunk part</param>
		/// <param name="sizeInBytes">Size of the part of the video file this chunk represents</param>
		public Task UploadFileChunkAsync(string id, long chunkIndex, IReadOnlyStreamWrap stream, int sizeInBytes)
		{
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "id");
			}

			var request = new RestRequest()
			{
				Resource = "files/{FileId}",
				Method = HttpMethod.Put,
				Serializer = new JsonSerializer()
			};
			request.AddUrlSegment("FileId", id);
			// The index is sent as a separate form parameter beside the chunkData file part.
			request.AddParameter("chunkIndex", chunkIndex.ToString(), ParameterType.GetOrPost);
			// The buffer is sized to exactly sizeInBytes and filled in a loop because Read may
			// return fewer bytes than asked; e.g. for 1000 bytes, reads of 600 and 400 end the
			// loop with read == 1000. If Read returns 0 first, the loop stops and the unread tail
			// of the buffer stays zero but is still sent.
			byte[] buffer = new byte[sizeInBytes];
			int read = 0, result;
			// Short-circuit && means no Read call is made once the buffer is full, so the stream
			// is not advanced past this chunk.
			while (read < sizeInBytes && (result = stream.Read(buffer, read, sizeInBytes - read)) > 0)
			{
				read += result;
			}
			request.AddFile("chunkData", buffer, "chunkData");
			request.ContentCollectionMode = ContentCollectionMode.MultiPartForFileParameters; // Important, JSON default do NOT work with REST Multipart encoding & boundaries

			// Success here is 204 No Content; the continuation returns true only to give it a
			// value, and callers see an untyped Task.
			return _restClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
			{
				HandleErrorResponses(response, HttpStatusCode.NoContent);
				return true;
			});
		}

		public Task UploadFileChunkMultipleAsync(string id, IDictionary<ChunkMetadata, IReadOnlyStreamWrap> chunks)
		{
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "id");
			}

			var request = new RestRequest
			{
				Resource = "files/{FileId}",
				Method = HttpMethod.Put,
				Serializer = new JsonSerializer()
			};
			request.AddUrlSegment("FileId", id);
			// Every entry becomes its own file part named "chunkData.{Index}", e.g. index 3 gives
			// "chunkData.3", with a buffer sized from that entry's SizeInBytes and filled by the
			// same loop as UploadFileChunkAsync.
			foreach (KeyValuePair<ChunkMetadata, IReadOnlyStreamWrap> pair in chunks)
			{
				var key = string.Format("chunkData.{0}", pair.Key.Index);
				var length = pair.Key.SizeInBytes;
				byte[] buffer = new byte[length];
				int read = 0, result;
				while (read < length && (result = pair.Value.Read(buffer, read, length - read)) > 0)
				{
					read += result;
				}
				request.AddFile(key, buffer, key);
			}

			return _restClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
			{
				HandleErrorResponses(response, HttpStatusCode.NoContent);
				return true;
			});
		}

		public Task<FileMetadata> GetFileMetadataAsync(string fileId)
		{
			if (string.IsNullOrWhiteSpace(fileId))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
			}

			var request = new RestRequest()
			{
				Resource = "files/{FileId}",
				Method = HttpMethod.Get,
				Serializer = new JsonSerializer()
			};
			request.AddUrlSegment("FileId", fileId);

			// The typed overload fills response.Data from the body, so Deserialize is not needed
			// here.
			return _restClient.AuthenticateAndExecuteTaskAsync<FileMetadata>(request, _accessTokenProvider).ContinueAndPropagateExceptions(response =>
			{
				HandleErrorResponses(response, HttpStatusCode.OK);
				return response.Data;
			});
		}

		/// <summary>
		/// Complete current uploading file created by <see cref="NewUploadAsync"/> and which already has its chunks uploaded
		/// </summary>
		/// <param name="id">Current file</param>
		/// <param name="expectedChunks">Check this current file uploaded have these expected chunks</param>
		/// <param name="conflictHandlingMode">Action to do when file is missing chunks</param>
		public Task CompleteAsync(string id, List<ChunkMetadata> expectedChunks, ConflictHandlingMode conflictHandlingMode)
		{
			if (string.IsNullOrWhiteSpace(id))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "id");
			}

			var request = new RestRequest()
			{
				Resource = "files/{FileId}/complete",
				Method = HttpMethod.Post,
				Serializer = new JsonSerializer()
			};
			request.AddUrlSegment("FileId", id);
			// Each chunk is reduced to short keys, e.g. index 2 of 524288 bytes becomes {i = 2, s
			// = 524288}; a null expectedChunks makes Select throw ArgumentNullException.
			var chunks = expectedChunks.Select(c => new
			{
				i = c.Index,
				s = c.SizeInBytes
			}).ToList();
			request.AddBody(new
			{
				expectedChunks = chunks,
				conflictHandling = conflictHandlingMode
			});

			return _restClient.ExecuteAsync(request).ContinueAndPropagateExceptions(response =>
			{
				// Conflict is listed as expected so HandleErrorResponses lets it through instead
				// of throwing StorageApiException; the check below turns it into
				// MissingChunksException carrying the chunks parsed from the body, while Created
				// means completion succeeded.
				HandleErrorResponses(response, HttpStatusCode.Conflict, HttpStatusCode.Created);
				if (response.StatusCode == HttpStatusCode.Conflict)
				{
					var missingChunksResponse = Deserialize<MissingChunksResponse>(response);
					throw new MissingChunksException(missingChunksResponse.MissingChunks);
				}
				return true;
			});
		}

		public Task<NewResult> CopyFileAsync(CopyFileDetails copyFileDetails)
		{
			// A blank ExistingFileId throws before any request; the copy is a POST to "files" that
			// names the source file instead of sending data.
			if (string.IsNullOrWhiteSpace(copyFileDetails.ExistingFileId))
			{
				throw new ArgumentException("ExistingFileId cannot be null or whitespace.");
			}

			var request = new RestRequest() {Resource = "files", Method = HttpMethod.Post, Serializer = new JsonSerializer()};
			var body = new
			{
				existingFileId = copyFileDetails.ExistingFileId,
				shouldGenerateAssessment = copyFileDetails.ShouldGenerateAssessment
			};

			request.AddBody(body);
			// Unlike the other create methods, the hint here is a plain string, sent under the
			// fixed header name only when non-blank.
			if (!String.IsNullOrWhiteSpace(copyFileDetails.MultiplexingHint))
			{
				request.AddHeader(_multiplexingHeaderName, copyFileDetails.MultiplexingHint);
			}

			return _restClient.AuthenticateAndExecuteTaskAsync<NewResult>(request, _accessTokenProvider).ContinueAndPropagateExceptions(response =>
				{
					HandleErrorResponses(response, HttpStatusCode.OK);
					return response.Data;
				});
		}

		public Task DeleteFileAsync(string fileId)
		{
			if (string.IsNullOrWhiteSpace(fileId))
			{
				throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
			}

			var request = new RestRequest { Resource = "files/{FileId}", Method = HttpMethod.Delete, Serializer = new JsonSerializer() };
			request.AddUrlSegment("FileId", fileId);

			return _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider).ContinueAndPropagateExceptions(response =>
			{
				// Only 202 Accepted counts as success, so a 200 or 204 from this endpoint would
				// raise StorageApiException.
				HandleErrorResponses(response, HttpStatusCode.Accepted);
				return true;
			});
		}

		/// <summary>
		/// Returns silently when the status is in expected; otherwise it always throws. It maps
		/// 401, the unprocessable-entity status, 404 and 403 to specific exceptions, and every
		/// other status, including unlisted 2xx codes, to StorageApiException. An empty expected
		/// list makes every response throw.
		/// </summary>
		private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
		{
			if (expected.Contains(response.StatusCode))
			{
				return;
			}

			switch (response.StatusCode)
			{
				case HttpStatusCode.Unauthorized:
					throw new UnauthorizedException(response.ToErrorString());

				case UnprocessableEntityStatusCode:
					throw new RequestFormatException(response.ToErrorString());

				case HttpStatusCode.NotFound:
					throw new InvalidCloudFileException(response.ToErrorString());

				case HttpStatusCode.Forbidden:
					throw new ForbiddenException(response.ToString());

				default:
					throw new StorageApiException(response.ToErrorString());
			}
		}

		private static T Deserialize<T>(IRestResponse response) where T : new()
		{
			// Parses the raw Content() string with a fresh Newtonsoft serializer; malformed JSON
			// is rethrown as a StorageApiException that includes the full response text and keeps
			// the JsonException as its inner exception.
			using (StringReader stringReader = new StringReader(response.Content()))
			{
				try
				{
					return new Newtonsoft.Json.JsonSerializer().Deserialize<T>(new Newtonsoft.Json.JsonTextReader(stringReader));
				}
				catch (Newtonsoft.Json.JsonException exception)
				{
					throw new StorageApiException(
						string.Format("Could not parse json response. Response received: {0}", response.Content()), exception);
				}
			}
		}
	}
}
