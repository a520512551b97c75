// Stand-in for the request side of the RestSharp.Portable 2.x library (requests, parameters, body serializers),
// written from the calls of ObsaDex.CloudServices.Api and ObsaDex.CloudServices.Sdk.Common only: the members they use, doing the real work.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using RestSharp.Portable.Serializers;

namespace RestSharp.Portable
{
	public enum ParameterType
	{
		GetOrPost,
		UrlSegment,
		HttpHeader,
		RequestBody,
		QueryString
	}

	/// <summary>How form fields and files travel: multipart form data when the request carries files.</summary>
	public enum ContentCollectionMode
	{
		MultiPartForFileParameters
	}

	public class Parameter
	{
		public string Name { get; set; }
		public object Value { get; set; }
		public ParameterType Type { get; set; }
		public MediaTypeHeaderValue ContentType { get; set; }
		/// <summary>This stand-in adds every header as given, so a value such as an unquoted ETag goes through.</summary>
		public bool ValidateOnAdd { get; set; } = true;
	}

	public class FileParameter : Parameter
	{
		public string FileName { get; set; }
	}

	public interface IRestRequest
	{
		string Resource { get; set; }
		HttpMethod Method { get; set; }
		IList<Parameter> Parameters { get; }
		ISerializer Serializer { get; set; }
		ContentCollectionMode ContentCollectionMode { get; set; }
	}

	public class RestRequest : IRestRequest
	{
		public RestRequest() : this(null, HttpMethod.Get) { }

		public RestRequest(string resource) : this(resource, HttpMethod.Get) { }

		public RestRequest(HttpMethod method) : this(null, method) { }

		public RestRequest(string resource, HttpMethod method)
		{
			Resource = resource;
			Method = method;
		}

		public string Resource { get; set; }
		public HttpMethod Method { get; set; }
		public IList<Parameter> Parameters { get; } = new List<Parameter>();
		public ISerializer Serializer { get; set; } = new JsonSerializer();
		/// <summary>
		/// Nothing in this stub reads the mode: the body becomes multipart exactly when file
		/// parameters are present, as in RestSharp.Portable's MultiPartForFileParameters mode.
		/// </summary>
		public ContentCollectionMode ContentCollectionMode { get; set; }
	}

	public static class RestRequestExtensions
	{
		public static IRestRequest AddParameter(this IRestRequest request, Parameter parameter)
		{
			request.Parameters.Add(parameter);
			return request;
		}

		public static IRestRequest AddParameter(this IRestRequest request, string name, object value, ParameterType type = ParameterType.GetOrPost) =>
			request.AddParameter(new Parameter { Name = name, Value = value, Type = type });

		public static IRestRequest AddQueryParameter(this IRestRequest request, string name, object value) =>
			request.AddParameter(name, value, ParameterType.QueryString);

		public static IRestRequest AddUrlSegment(this IRestRequest request, string name, object value) =>
			request.AddParameter(name, value, ParameterType.UrlSegment);

		public static IRestRequest AddHeader(this IRestRequest request, string name, object value) =>
			request.AddParameter(name, value, ParameterType.HttpHeader);

		public static IRestRequest AddBody(this IRestRequest request, object body) =>
			request.AddParameter(new Parameter { Value = body, Type = ParameterType.RequestBody });

		public static IRestRequest AddJsonBody(this IRestRequest request, object body)
		{
			request.Serializer = new JsonSerializer();
			return request.AddBody(body);
		}

		public static IRestRequest AddFile(this IRestRequest request, string name, byte[] bytes, string fileName, MediaTypeHeaderValue contentType = null) =>
			request.AddParameter(new FileParameter { Name = name, Value = bytes, FileName = fileName, ContentType = contentType, Type = ParameterType.GetOrPost });
	}
}

namespace RestSharp.Portable.Serializers
{
	public interface ISerializer
	{
		MediaTypeHeaderValue ContentType { get; set; }
		byte[] Serialize(object obj);
	}

	public class JsonSerializer : ISerializer
	{
		public MediaTypeHeaderValue ContentType { get; set; } = new MediaTypeHeaderValue("application/json") { CharSet = "utf-8" };

		public byte[] Serialize(object obj) => Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(obj));
	}
}
