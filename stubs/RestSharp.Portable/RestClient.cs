// Stand-in for the client side of the RestSharp.Portable 2.x library (client, responses, authenticators,
// deserializers, the HttpClient factory), written from the calls of ObsaDex.CloudServices.Api and ObsaDex.CloudServices.Sdk.Common only: the members they use,
// sending real HTTP requests through System.Net.Http.HttpClient.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using RestSharp.Portable.Authenticators;
using RestSharp.Portable.Deserializers;
using RestSharp.Portable.HttpClientImpl;

namespace RestSharp.Portable
{
	public interface IRestResponse
	{
		HttpStatusCode StatusCode { get; }
		string StatusDescription { get; }
		byte[] RawBytes { get; }
		string ContentType { get; }
		IList<KeyValuePair<string, IEnumerable<string>>> Headers { get; }
	}

	public interface IRestResponse<T> : IRestResponse
	{
		T Data { get; }
	}

	public class RestResponse : IRestResponse
	{
		public HttpStatusCode StatusCode { get; set; }
		public string StatusDescription { get; set; }
		public byte[] RawBytes { get; set; } = new byte[0];
		public string ContentType { get; set; }
		public IList<KeyValuePair<string, IEnumerable<string>>> Headers { get; } = new List<KeyValuePair<string, IEnumerable<string>>>();
	}

	public class RestResponse<T> : RestResponse, IRestResponse<T>
	{
		public T Data { get; set; }
	}

	public interface IRestClient
	{
		Uri BaseUrl { get; }
		Uri BuildUri(IRestRequest request);
		Task<IRestResponse> ExecuteAsync(IRestRequest request);
		Task<IRestResponse<T>> ExecuteAsync<T>(IRestRequest request);
	}

	public interface IHttpClientFactory
	{
		HttpClient CreateClient(IRestClient client);
		HttpRequestMessage CreateRequestMessage(IRestClient client, IRestRequest request);
	}

	/// <summary>The methods besides POST whose GetOrPost parameters travel in the body as form fields.</summary>
	public static class RequestInspector
	{
		public static HashSet<HttpMethod> _additionalPostLikeMethods = new HashSet<HttpMethod>();

		public static bool IsPostLike(HttpMethod method) => method == HttpMethod.Post || _additionalPostLikeMethods.Contains(method);
	}

	public class RestClient : IRestClient
	{
		/// <summary>
		/// Starts empty, so ExecuteAsync&lt;T&gt; leaves Data at its default until AddHandler
		/// registers a deserializer for the response's media type; RestSharp.Portable's client
		/// registers JSON and XML handlers by itself.
		/// </summary>
		private readonly Dictionary<string, IDeserializer> _handlers = new Dictionary<string, IDeserializer>(StringComparer.OrdinalIgnoreCase);
		private HttpClient _httpClient;

		public RestClient(Uri baseUrl)
		{
			BaseUrl = baseUrl;
		}

		public Uri BaseUrl { get; }
		public IAsyncAuthenticator Authenticator { get; set; }
		public IHttpClientFactory HttpClientFactory { get; set; } = new DefaultHttpClientFactory();
		/// <summary>When false, a status outside 2xx throws an HttpRequestException.</summary>
		public bool IgnoreResponseStatusCode { get; set; }

		public void AddHandler(string contentType, IDeserializer deserializer) => _handlers[contentType] = deserializer;

		/// <summary>The base URL, a slash, then the resource with its {segments} filled in and the query parameters.</summary>
		public Uri BuildUri(IRestRequest request)
		{
			var resource = request.Resource ?? "";
			foreach (var segment in request.Parameters.Where(p => p.Type == ParameterType.UrlSegment))
			{
				resource = resource.Replace("{" + segment.Name + "}", Uri.EscapeDataString(Text(segment.Value)));
			}

			var url = BaseUrl.AbsoluteUri.TrimEnd('/') + (resource.Length > 0 ? "/" + resource.TrimStart('/') : "");
			var hasBody = request.Parameters.Any(p => p.Type == ParameterType.RequestBody);
			var query = request.Parameters.Where(p => p.Type == ParameterType.QueryString
				|| (p.Type == ParameterType.GetOrPost && !(p is FileParameter) && (hasBody || !RequestInspector.IsPostLike(request.Method))))
				.Select(p => Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(Text(p.Value))).ToList();
			if (query.Count > 0)
			{
				url += (url.Contains("?") ? "&" : "?") + string.Join("&", query);
			}

			return new Uri(url);
		}

		internal static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";

		public async Task<IRestResponse> ExecuteAsync(IRestRequest request) => await SendAsync(request, new RestResponse()).ConfigureAwait(false);

		public async Task<IRestResponse<T>> ExecuteAsync<T>(IRestRequest request)
		{
			var response = await SendAsync(request, new RestResponse<T>()).ConfigureAwait(false);
			var mediaType = response.ContentType?.Split(';')[0].Trim();
			if (response.RawBytes.Length > 0 && mediaType != null && _handlers.TryGetValue(mediaType, out var deserializer))
			{
				response.Data = deserializer.Deserialize<T>(response);
			}

			return response;
		}

		private async Task<TResponse> SendAsync<TResponse>(IRestRequest request, TResponse response) where TResponse : RestResponse
		{
			if (Authenticator != null)
			{
				await Authenticator.Authenticate(this, request).ConfigureAwait(false);
			}

			var factory = HttpClientFactory ?? new DefaultHttpClientFactory();
			var httpClient = _httpClient ?? (_httpClient = factory.CreateClient(this));
			using (var message = factory.CreateRequestMessage(this, request))
			using (var answer = await httpClient.SendAsync(message).ConfigureAwait(false))
			{
				if (!IgnoreResponseStatusCode)
				{
					answer.EnsureSuccessStatusCode();
				}

				response.StatusCode = answer.StatusCode;
				response.StatusDescription = answer.ReasonPhrase;
				response.RawBytes = answer.Content == null ? new byte[0] : await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				response.ContentType = answer.Content?.Headers.ContentType?.ToString();
				foreach (var header in answer.Headers.Concat(answer.Content?.Headers ?? Enumerable.Empty<KeyValuePair<string, IEnumerable<string>>>()))
				{
					response.Headers.Add(header);
				}

				return response;
			}
		}
	}
}

namespace RestSharp.Portable.Authenticators
{
	/// <summary>Called before each request is sent, to add its credentials.</summary>
	public interface IAsyncAuthenticator
	{
		Task Authenticate(IRestClient client, IRestRequest request);
	}
}

namespace RestSharp.Portable.Deserializers
{
	public interface IDeserializer
	{
		T Deserialize<T>(IRestResponse response);
	}
}

namespace RestSharp.Portable.HttpClientImpl
{
	public class DefaultHttpClientFactory : IHttpClientFactory
	{
		public virtual HttpClient CreateClient(IRestClient client) => new HttpClient();

		/// <summary>
		/// The message of one request: URL, method, headers, and the body: the RequestBody parameter (bytes or text
		/// as they are, an object through the request's serializer), else for POST-like methods the form fields,
		/// url-encoded or, with files, as multipart form data.
		/// </summary>
		public virtual HttpRequestMessage CreateRequestMessage(IRestClient client, IRestRequest request)
		{
			var message = new HttpRequestMessage(request.Method, client.BuildUri(request));
			var body = request.Parameters.FirstOrDefault(p => p.Type == ParameterType.RequestBody);
			var files = request.Parameters.OfType<FileParameter>().ToList();
			var fields = request.Parameters.Where(p => p.Type == ParameterType.GetOrPost && !(p is FileParameter)).ToList();
			if (body != null)
			{
				var bytes = body.Value as byte[] ?? (body.Value is string text ? Encoding.UTF8.GetBytes(text) : request.Serializer.Serialize(body.Value));
				message.Content = new ByteArrayContent(bytes);
				message.Content.Headers.ContentType = body.ContentType ?? request.Serializer.ContentType;
			}
			else if (files.Count > 0)
			{
				var multipart = new MultipartFormDataContent();
				foreach (var field in fields)
				{
					multipart.Add(new StringContent(RestClient.Text(field.Value)), field.Name);
				}

				foreach (var file in files)
				{
					var part = new ByteArrayContent((byte[])file.Value);
					part.Headers.ContentType = file.ContentType ?? new MediaTypeHeaderValue("application/octet-stream");
					multipart.Add(part, file.Name, file.FileName);
				}

				message.Content = multipart;
			}
			else if (fields.Count > 0 && RequestInspector.IsPostLike(request.Method))
			{
				message.Content = new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Name, RestClient.Text(f.Value))));
			}

			foreach (var header in request.Parameters.Where(p => p.Type == ParameterType.HttpHeader))
			{
				if (!message.Headers.TryAddWithoutValidation(header.Name, RestClient.Text(header.Value)) && message.Content != null)
				{
					message.Content.Headers.Remove(header.Name);
					message.Content.Headers.TryAddWithoutValidation(header.Name, RestClient.Text(header.Value));
				}
			}

			return message;
		}
	}
}
