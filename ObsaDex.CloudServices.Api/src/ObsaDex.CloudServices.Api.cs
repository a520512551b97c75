/*
 * Builds REST clients for the cloud service and interprets their responses.
 * RestClientFactory.Create sets up a RestClient with an OAuth authenticator, a user-agent factory
 * and a Newtonsoft JSON deserializer. AuthenticateAndExecuteTaskAsync sends a request, adding a
 * bearer token unless the request already has an Authorization parameter. ReturnOrThrow then turns
 * the status code into data or a typed exception whose message comes from GetErrorString.
 * TaskExtensions chains these asynchronous steps so faults and cancellation reach the returned
 * task, and MemoryStreamWrap gives a read-only view of a MemoryStream, copying any other stream
 * into memory first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.WebAssembly;

using Newtonsoft.Json;

using System.Net.Http;
using ObsaDex.CloudServices.Api.OAuth;

using RestSharp.Portable;
using RestSharp.Portable.Authenticators;
using RestSharp.Portable.Deserializers;
using RestSharp.Portable.HttpClientImpl;
using System.Runtime.CompilerServices;

using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Api.SystemWrapper;
using ObsaDex.CloudServices.Api.SystemExtensions;
namespace ObsaDex.CloudServices.Api {
    using System;
    using Newtonsoft.Json;
    using System.Runtime.Serialization;


    /// <summary>
    /// Error body shape read by GetErrorString; only the message field is mapped, and any other
    /// JSON members are ignored on deserialization.
    /// </summary>
    internal class ApiErrorResponse
    {
        [DataMember(Name = "message")]
        public string Message {  get; set; }
    }
    /// <summary>
    /// OAuth scope names kept as static readonly strings rather than constants, so callers read the
    /// value at run time instead of having it baked into their own assemblies.
    /// </summary>
    public static class ApiScopes
    {
        public static readonly string StsDefaultScope = "solvofen.default";
        public static readonly string SolvofenProfileTrustedScope = "solvofen.profile.trusted";
        public static readonly string SolvofenStorageTrustedScope = "solvofen.storage.trusted";
        public static readonly string AssetsModify = "solvofen.asset.modify";
        public static readonly string CollectionsModify = "solvofen.asset.collection.modify";
        public static readonly string GetStorageUserScope = "solvofen.storage.user.get";
        public static readonly string GetSharedStorageScope =  "solvofen.storage.sharedstorage.get";
    }
    /// <summary>
    /// Carries only a message and an optional inner exception; the three constructors follow the
    /// usual exception pattern.
    /// </summary>
    public class PostMediaException : Exception
    {
          public PostMediaException()
        {
        }

        public PostMediaException(string message)
            : base(message)
        {
        }

        public PostMediaException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
    /// <summary>
    /// Base addresses for the storage, presentation and asset endpoints, read at run time like
    /// ApiScopes.
    /// </summary>
    public static class ApiUrls
    {
        public static readonly string StorageBaseUrl = "https://storage.cloud.example";
        public static readonly string PresentationBaseUrl = "https://presentation.cloud.example";
        public static readonly string AssetBaseUrl = "https://assets.cloud.example";
    }
    /// <summary>
    /// Supplies a multiplexing hint as a name/value pair that identifies a client group.
    /// </summary>
    public class ClientGroupMultiplexingHint : IMultiplexingHint
    {
        private static readonly string _multiplexingHintHeaderName = "tscmultiplexinghint";
        private const string _clientGroupPrefix = "clientgroup_";
        private readonly string _clientGroup;

        /// <summary>
        /// The group is stored as given; null or empty is not rejected, so GetValue would then
        /// return just the prefix.
        /// </summary>
        public ClientGroupMultiplexingHint(string clientGroup)
        {
            _clientGroup = clientGroup;
        }

        public string GetName()
        {
            return _multiplexingHintHeaderName;
        }

        /// <summary>
        /// For a group named "g1" this returns "clientgroup_g1".
        /// </summary>
        public string GetValue()
        {
            return _clientGroupPrefix + _clientGroup;
        }
    }
    /// <summary>
    /// Same hint name as ClientGroupMultiplexingHint, but the value identifies a single client id
    /// instead of a group.
    /// </summary>
    public class ClientIdMultiplexingHint : IMultiplexingHint
    {
        private static readonly string _multiplexingHintHeaderName = "tscmultiplexinghint";
        private const string _clientIdPrefix = "clientid_";
        private readonly string _clientId;
        public ClientIdMultiplexingHint(string clientId)
        {
            _clientId = clientId;
        }
        public string GetName()
        {
            return _multiplexingHintHeaderName;
        }
        /// <summary>
        /// For client id "c7" this returns "clientid_c7".
        /// </summary>
        public string GetValue()
        {
            return _clientIdPrefix + _clientId;
        }
    }

    /// <summary>
    /// Three ReturnOrThrow overloads share one status mapping and differ only in what they return
    /// on success: the deserialized project, nothing, or the Value list unwrapped from an OData
    /// envelope.
    /// </summary>
    public static class IRestResponseExtensions
    {
        /// <summary>
        /// The expected status is tested first, so a caller expecting NotFound gets Data back
        /// rather than ProjectNotFoundException. Other statuses map as follows: 404 throws
        /// ProjectNotFoundException with GetErrorString text, 409 throws ObjectModifiedException,
        /// and 401 throws UnauthorizedException. Anything else, such as 500, throws
        /// WebAssemblyException.
        /// </summary>
        internal static ProjectResponse ReturnOrThrow(this IRestResponse<ProjectResponse> response, HttpStatusCode expectedStatus)
        {
            if (response.StatusCode == expectedStatus)
            {
                // Data is whatever the deserializer produced, which is default (null) when
                // NewtonSoftJsonDeserializer met a JsonSerializationException.
                return response.Data;
            }

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new ProjectNotFoundException(response.ToErrorString());
            }

            if (response.StatusCode == HttpStatusCode.Conflict)
            {
                throw new ObjectModifiedException("The object on the server has been modified since it was last retrieved. Refresh the eTag and try the request again.");
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedException("The call was rejected due to invalid OAuth credentials.");
            }

            throw new WebAssemblyException(response.ToErrorString());
        }

        /// <summary>
        /// Used when the body is not needed; it returns normally only on the expected status.
        /// </summary>
        internal static void ReturnOrThrow(this IRestResponse response, HttpStatusCode expectedStatus)
        {
            if (response.StatusCode == expectedStatus)
            {
                return;
            }

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new ProjectNotFoundException(response.ToErrorString());
            }

            if (response.StatusCode == HttpStatusCode.Conflict)
            {
                throw new ObjectModifiedException("The object on the server has been modified since it was last retrieved. Refresh the eTag and try the request again.");
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedException("The call was rejected due to invalid OAuth credentials.");
            }

            throw new WebAssemblyException(response.ToErrorString());
        }

        internal static IEnumerable<ProjectResponse>  ReturnOrThrow(this IRestResponse<ODataResponse<List<ProjectResponse>>> response, HttpStatusCode expectedStatus)
        {
            if (response.StatusCode == expectedStatus)
            {
                // Returns the inner list, not the envelope; if the envelope itself deserialized to
                // null, this line throws NullReferenceException.
                return response.Data.Value;
            }

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new ProjectNotFoundException(response.ToErrorString());
            }

            if (response.StatusCode == HttpStatusCode.Conflict)
            {
                throw new ObjectModifiedException("The object on the server has been modified since it was last retrieved. Refresh the eTag and try the request again.");
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedException("The call was rejected due to invalid OAuth credentials.");
            }

            throw new WebAssemblyException(response.ToErrorString());
        }
    }
    /// <summary>
    /// Adapts a task into a TaskCompletionSource-backed task so a mapping function runs only on
    /// success, while faults and cancellation are forwarded to the result.
    /// </summary>
    public static class TaskExtensions
    {
         public static Task<T> ContinueAndPropagateExceptions<T>(this Task task, Func<T> continuationFunc)
        {
            return ContinueAndPropagateExceptions(task, continuationFunc, null);
        }

        /// <summary>
        /// Four continuations are attached to the source task and only the one matching its final
        /// state runs. On fault, the optional handler runs first; if it throws, that exception goes
        /// to the result. Without a handler, the source's own inner exceptions are offered to the
        /// result. On cancel, the result is cancelled. On success, continuationFunc's value becomes
        /// the result, and an exception from it is moved into the result by the chained
        /// OnlyOnFaulted step.
        /// </summary>
        public static Task<T> ContinueAndPropagateExceptions<T>(this Task task, Func<T> continuationFunc, Action<Task, TaskCompletionSource<T>> handleExceptionTask)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }
            else if (continuationFunc == null)
            {
                throw new ArgumentNullException("continuationFunc");
            }

            var tcs = new TaskCompletionSource<T>();

            if (handleExceptionTask != null)
            {
                // With a handler, completing tcs after a fault is the handler's job; only an
                // exception it throws is forwarded here.
                task.ContinueWith(t => handleExceptionTask(t, tcs), TaskContinuationOptions.OnlyOnFaulted)
                    .ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);
            }
            else
            {
                // AggregateException.Handle offers each inner exception to TrySetException; only
                // the first can complete the task, so it is the one the caller sees.
                task.ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);
            }

            // The bool type argument exists only because TrySetCanceled returns a bool; the value
            // is discarded.
            task.ContinueWith<bool>(t => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled);
            // SetResult runs at most once because exactly one of the OnlyOn* branches fires for a
            // given final state.
            task.ContinueWith(t => tcs.SetResult(continuationFunc()), TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);

            return tcs.Task;
        }

        public static Task<T2> ContinueAndPropagateExceptions<T1, T2>(this Task<T1> task, Func<T1, T2> continuationFunc)
        {
            return ContinueAndPropagateExceptions(task, continuationFunc, null);
        }

        /// <summary>
        /// Same flow as the non-generic overload, except continuationFunc receives the source's
        /// result, read only after it ran to completion so t.Result does not block or throw.
        /// </summary>
        public static Task<T2> ContinueAndPropagateExceptions<T1, T2>(this Task<T1> task, Func<T1, T2> continuationFunc,
                                                                      Action<Task<T1>, TaskCompletionSource<T2>> handleExceptionTask)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }
            else if (continuationFunc == null)
            {
                throw new ArgumentNullException("continuationFunc");
            }

            var tcs = new TaskCompletionSource<T2>();

            if (handleExceptionTask != null)
            {
                task.ContinueWith(t => handleExceptionTask(t, tcs), TaskContinuationOptions.OnlyOnFaulted)
                    .ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);
            }
            else
            {
                task.ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);
            }

            task.ContinueWith<bool>(t => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled);
            task.ContinueWith(t => tcs.SetResult(continuationFunc(t.Result)), TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t => t.Exception.Handle(tcs.TrySetException), TaskContinuationOptions.OnlyOnFaulted);

            return tcs.Task;
        }
    }
    public class ObsaDexFile
    {
        public string Id { get; set; }
        public string ContentUrl { get; set; }
    }
}
namespace ObsaDex.CloudServices.Api.SystemWrapper
{
    using System.IO;

    /// <summary>
    /// Wraps a MemoryStream behind IReadOnlyStreamWrap, exposing only Length and Read. Each public
    /// Initialize overload replaces the wrapped stream and mirrors the matching MemoryStream
    /// constructor.
    /// </summary>
    public class MemoryStreamWrap : IReadOnlyStreamWrap, IDisposable
    {
        public MemoryStreamWrap()
        {
            Initialize();
         }
        public void Initialize()
        {
            MemoryStreamInstance = new MemoryStream();
         }

        public MemoryStreamWrap(Stream stream)
        {
            Initialize(stream);
        }
        /// <summary>
        /// A MemoryStream argument is reused as is, keeping its current position. Any other stream
        /// is copied from its current position to its end into a new MemoryStream, which is then
        /// rewound to 0 so reads start at the first copied byte.
        /// </summary>
        public void Initialize(Stream stream)
        {
            MemoryStreamInstance = stream as MemoryStream;
            if (MemoryStreamInstance == null)
            {
                MemoryStreamInstance = new MemoryStream();
                stream.CopyTo(MemoryStreamInstance);
                MemoryStreamInstance.Position = 0;
            }
        }

        public MemoryStreamWrap(MemoryStream memoryStream)
        {
            Initialize(memoryStream);
        }
        public void Initialize(MemoryStream memoryStream)
        {
            MemoryStreamInstance = memoryStream;
        }

        public MemoryStreamWrap(byte[] buffer)
        {
            Initialize(buffer);
        }
        public void Initialize(byte[] buffer)
        {
            // The MemoryStream wraps the caller's array rather than a copy and cannot grow beyond
            // it.
            MemoryStreamInstance = new MemoryStream(buffer);
        }

        public MemoryStreamWrap(Int32 capacity)
        {
            Initialize(capacity);
        }
        public void Initialize(Int32 capacity)
        {
            // Capacity only preallocates; the stream starts empty with Length 0.
            MemoryStreamInstance = new MemoryStream(capacity);
        }

        public MemoryStreamWrap(byte[] buffer, Boolean writable)
        {
            Initialize(buffer, writable);
        }
        public void Initialize(byte[] buffer, Boolean writable)
        {
            MemoryStreamInstance = new MemoryStream(buffer, writable);
        }

        public MemoryStreamWrap(byte[] buffer, Int32 index, Int32 count)
        {
            Initialize(buffer, index, count);
        }

        public void Initialize(byte[] buffer, Int32 index, Int32 count)
        {
            // The stream covers buffer[index..index+count), so Length equals count and position 0
            // maps to buffer[index].
            MemoryStreamInstance = new MemoryStream(buffer, index, count);
        }

        public MemoryStreamWrap(byte[] buffer, Int32 index, Int32 count, Boolean writable)
        {
            Initialize(buffer, index, count, writable);
        }
        public void Initialize(byte[] buffer, Int32 index, Int32 count, Boolean writable)
        {
             MemoryStreamInstance = new MemoryStream(buffer, index, count, writable);
         }

        /// <summary>
        /// Null after Dispose; Dispose relies on that to make repeated calls return early.
        /// </summary>
        private MemoryStream MemoryStreamInstance { get; set; }

        public long Length
        {
		    get
            {
                return MemoryStreamInstance.Length;
            }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
	        // Returns the number of bytes actually read, which is 0 once the position reaches
	        // Length.
	        return MemoryStreamInstance.Read(buffer, offset, count);
        }

        public void Close()
        {
            return;
	    }

        #region IDisposable

        /// <summary>
        /// Releases the unmanaged resources that are used by the current object and,
        /// optionally, releases the managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
          }

        /// <summary>
        /// Releases the managed resources used by the System.IO.MemoryStream class
        /// and optionally releases the unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(Boolean disposing)
        {
            // A second Dispose finds the instance already cleared and returns without touching the
            // stream again.
            if (MemoryStreamInstance == null)
            {
                return;
            }

            // The wrapped stream is disposed only on the managed path, and the reference is
            // cleared in both cases.
            if (disposing)
            {
                MemoryStreamInstance.Dispose();
            }

            MemoryStreamInstance = null;
        }
        #endregion IDisposable
    }
}
namespace ObsaDex.CloudServices.Api.SystemExtensions
{
    public static class UriExtensions
    {
        public static string GetBaseUri(this System.Uri uri)
        {
            return string.Format("{0}://{1}:{2}", uri.Scheme, uri.Host, uri.Port);
        }
    }

}
namespace ObsaDex.CloudServices.Api.RestSharp
{
    public static class AssemblyInfoExtensions
    {
        /// <summary>
        /// Returns the full assembly name, which includes name, version, culture and public key
        /// token, not a title attribute.
        /// </summary>
        public static string GetTitle(this Assembly assembly)
        {
            return assembly.FullName;
        }

        /// <summary>
        /// Prefers the informational version string. If that attribute is absent, it falls back to
        /// the numeric assembly version with a fixed prefix.
        /// </summary>
        public static string GetVersion(this Assembly assembly)
        {
            var informationalVersionAttribute = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            if (informationalVersionAttribute != null)
            {
                return informationalVersionAttribute.InformationalVersion;
            }

            var name = assembly.GetName();
            return string.Format("Executing Assembly version: {0}", name.Version);
        }
    }
    /// <summary>
    /// Registered by RestClientFactory for the JSON content types; it decodes the body with
    /// Content() and parses it with Json.NET.
    /// </summary>
    public class NewtonSoftJsonDeserializer : IDeserializer
    {
        public T Deserialize<T>(IRestResponse response)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(response.Content());
            }
            catch (JsonSerializationException)
            {
                // Only JsonSerializationException is mapped to default(T), so a shape mismatch
                // yields null Data. Malformed JSON raises JsonReaderException, which still
                // propagates.
                return default(T);
            }
        }
    }

    public static class RestClientExtensions
    {
         /// <summary>
         /// Token retrieval and execution are chained with ContinueAndPropagateExceptions. The
         /// inner lambda returns a Task&lt;IRestResponse&gt;, so Unwrap flattens the nested task,
         /// and a fault in either step surfaces on the returned task.
         /// </summary>
         public static Task<IRestResponse> AuthenticateAndExecuteTaskAsync(this IRestClient client, IRestRequest request, IOauth2AccessTokenProvider accessTokenProvider)
        {
            // A null provider is replaced by a task yielding a null token, so the same chain runs
            // and simply adds no header.
            var tokenRetrievalTask = accessTokenProvider != null ? accessTokenProvider.GetAccessTokenAsync() : Task.Factory.StartNew(() => (ObsaDexAccessToken)null);
            return tokenRetrievalTask.ContinueAndPropagateExceptions(token =>
            {
                // Matches any parameter named Authorization regardless of case, so a header set by
                // the caller or by ObsaDexOAuthAuthenticator is never duplicated. Whichever of the
                // two runs first sets it, and the other skips.
                var isAuthorized = request.Parameters.Any(p => !string.IsNullOrWhiteSpace(p.Name) && p.Name.Equals("Authorization", StringComparison.OrdinalIgnoreCase));
                if (token != null && !isAuthorized)
                {
                    request.AddHeader("Authorization", "Bearer " + token.AccessToken);
                }

                return client.ExecuteAsync(request).ContinueAndPropagateExceptions(response => response);
            }).Unwrap();
        }

        /// <summary>
        /// Typed twin of the method above; the response's Data is filled by the handler registered
        /// for the response content type.
        /// </summary>
        public static Task<IRestResponse<T>> AuthenticateAndExecuteTaskAsync<T>(this IRestClient client, IRestRequest request, IOauth2AccessTokenProvider accessTokenProvider) where T : new()
        {
            var tokenRetrievalTask = accessTokenProvider != null ? accessTokenProvider.GetAccessTokenAsync() : Task.Factory.StartNew(() => (ObsaDexAccessToken)null);
            return tokenRetrievalTask.ContinueAndPropagateExceptions(token =>
            {
                var isAuthorized = request.Parameters.Any(p => !string.IsNullOrWhiteSpace(p.Name) && p.Name.Equals("Authorization", StringComparison.OrdinalIgnoreCase));
                if (token != null && !isAuthorized)
                {
                    request.AddHeader("Authorization", "Bearer " + token.AccessToken);
                }

                return client.ExecuteAsync<T>(request).ContinueAndPropagateExceptions(response => response);
            }).Unwrap();
        }

        /// <summary>
        /// Only a concrete RestClient gets the new HttpClientFactory; other IRestClient
        /// implementations are left unchanged.
        /// </summary>
        public static void PopulateUserAgent(this IRestClient restClient)
        {
            var assembly = typeof(RestClientExtensions).GetTypeInfo().Assembly;

            var client = restClient as RestClient;
            if (client != null)
            {
                client.HttpClientFactory = new UserAgentAwareHttpClientFactory(string.Format("{0} ({1}) - unauthenticated", assembly.GetTitle(), assembly.GetVersion()));
            }
        }

        public static void PopulateUserAgent(this IRestClient restClient, IOauth2AccessTokenProvider tokenProvider)
        {
            // The user agent ends with the provider's client id, so with title T, version V and
            // client id c the header reads "T (V) - c".
            var clientId = tokenProvider == null ? "unauthenticated" : tokenProvider.ClientId;
            var assembly = typeof(RestClientExtensions).GetTypeInfo().Assembly;

            var client = restClient as RestClient;
            if (client != null)
            {
                client.HttpClientFactory = new UserAgentAwareHttpClientFactory(string.Format("{0} ({1}) - {2}", assembly.GetTitle(), assembly.GetVersion(), clientId));
            }
        }
    }

    public static class RestClientFactory
    {
        public static IRestClient Create(string baseUri)
        {
            return Create(baseUri, null);
        }

        public static IRestClient Create(Uri baseUri)
        {
            return Create(baseUri, null);
        }

        public static IRestClient Create(string baseUri, IOauth2AccessTokenProvider tokenProvider)
        {
            return Create(new Uri(baseUri), tokenProvider);
        }

        /// <summary>
        /// Every overload funnels here. The result sends an OAuth bearer token through
        /// ObsaDexOAuthAuthenticator, carries the user agent, and deserializes JSON with Json.NET.
        /// </summary>
        public static IRestClient Create(Uri baseUri, IOauth2AccessTokenProvider tokenProvider)
        {
            // RequestInspector._additionalPostLikeMethods is static and shared by all clients. It
            // is filled with POST, PUT and PATCH only when empty, so a set already present is
            // kept.
            if (RequestInspector._additionalPostLikeMethods.Count == 0)
                RequestInspector._additionalPostLikeMethods = new HashSet<HttpMethod>(new List<HttpMethod>
                {
                    HttpMethod.Post,
                    HttpMethod.Put,
                    new HttpMethod("PATCH")
                });

            var client = new RestClient(baseUri)
            {
                Authenticator = new ObsaDexOAuthAuthenticator(tokenProvider)
            };

            client.PopulateUserAgent(tokenProvider);
            // Non-success status codes then come back as responses instead of exceptions, which
            // lets ReturnOrThrow map them to typed errors.
            client.IgnoreResponseStatusCode = true;

            // One deserializer instance is shared by all three JSON content types.
            var deserializer = new NewtonSoftJsonDeserializer();
            client.AddHandler("application/json", deserializer);
            client.AddHandler("text/json", deserializer);
            client.AddHandler("text/x-json", deserializer);
            return client;
        }
    }

        public static class RestResponseExtensions
        {
            public static string Content(this IRestResponse response)
            {
                // An empty body yields the empty string instead of calling the decoder.
                if (response.RawBytes.Length < 1)
                {
                    return string.Empty;
                }

                // The body is always decoded as UTF-8, whatever charset the response declares.
                return Encoding.UTF8.GetString(response.RawBytes, 0, response.RawBytes.Length);
            }

            public static string ToErrorString(this IRestResponse response)
            {
                return GetErrorString(response);
            }

            private static T Deserialize<T>(IRestResponse response) where T : new()
            {
                using (var stringReader = new StringReader(response.Content()))
                {
                    return new JsonSerializer().Deserialize<T>(new JsonTextReader(stringReader));
                }
            }

            /// <summary>
            /// Builds an error message from the body. A JSON object gives the first format, with
            /// its message field or an empty message if the field is missing. An empty body
            /// deserializes to null and so falls through to the generic format. Non-JSON text, or
            /// JSON that cannot fit the object, raises a JsonException that is caught, so the raw
            /// content is used.
            /// </summary>
            public static string GetErrorString(IRestResponse response)
            {
                try
                {
                    var errorResponse = Deserialize<ApiErrorResponse>(response);
                    if (errorResponse != null)
                        return
                            String.Format(
                                "API failure occurred. errorMesage: {0} statusCode: {1} statusDescription: {2}",
                                errorResponse.Message,
                                response.StatusCode, response.StatusDescription);

                }
                catch (JsonException)
                {

                }
                return String.Format(
                        "API failure occurred. apiCallStatus: {0} and status description: {1}. statusDescription: {2} content of response: {3}",
                        response.StatusCode, response.StatusDescription, response.StatusDescription, response.Content());

            }
        }

    /// <summary>
    /// Adds a bearer token to each request executed by a client built with RestClientFactory.
    /// </summary>
    public class ObsaDexOAuthAuthenticator : IAsyncAuthenticator
    {
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        public ObsaDexOAuthAuthenticator(IOauth2AccessTokenProvider accessTokenProvider)
        {
            _accessTokenProvider = accessTokenProvider;
        }

        public async Task Authenticate(IRestClient client, IRestRequest request)
        {
            // Without a provider, requests go out unauthenticated.
            if (this._accessTokenProvider == null)
                return;
            if (!request.Parameters.Any(p => !string.IsNullOrWhiteSpace(p.Name) && p.Name.Equals("Authorization", StringComparison.OrdinalIgnoreCase)))
            {
                // The token is fetched only when no Authorization parameter is already present,
                // avoiding a token request for pre-authorized calls.
                var token = await this._accessTokenProvider.GetAccessTokenAsync().ConfigureAwait(false);
                request.AddHeader("Authorization", "Bearer " + token.AccessToken);
            }

        }
    }

    /// <summary>
    /// Adds a fixed User-Agent to every HttpRequestMessage created by the base factory.
    /// </summary>
    public class UserAgentAwareHttpClientFactory : DefaultHttpClientFactory
    {
        private readonly string _userAgent;
        public UserAgentAwareHttpClientFactory(string userAgent)
        {
            _userAgent = userAgent;
        }

        public override HttpRequestMessage CreateRequestMessage(IRestClient client, IRestRequest request)
        {
            var requestMessage =  base.CreateRequestMessage(client, request);
            // TryAddWithoutValidation skips the typed header parser, so the free-form text built
            // by PopulateUserAgent is accepted as is; its false return is ignored.
            requestMessage.Headers.TryAddWithoutValidation("User-Agent", this._userAgent);
            return requestMessage;
        }
    }
}
