/*
 * Exception for a product key that was not accepted. The constructors that take an IRestResponse
 * keep it and use its StatusDescription as the message.
 */
using System;
using System.Net;
using RestSharp.Portable;

namespace ObsaDex.CloudServices.Api.Apis.Activation
{
	public class UnacceptableKeyException : Exception
	{
		public UnacceptableKeyException()
		{
		}

		public UnacceptableKeyException(string message)
			: base(message)
		{
		}

		public UnacceptableKeyException(string message, Exception inner)
			: base(message, inner)
		{
		}

		public UnacceptableKeyException(IRestResponse response)
			: base(response.StatusDescription)
		{
			Response = response;
		}

		public UnacceptableKeyException(IRestResponse response, Exception inner)
			: base(response.StatusDescription, inner)
		{
			Response = response;
		}

		/// <summary>
		/// Valid only when built from a response. The other three constructors leave Response null,
		/// so reading this then throws NullReferenceException.
		/// </summary>
		public HttpStatusCode StatusCode => Response.StatusCode;

		public IRestResponse Response { get; private set; }
	}
}
