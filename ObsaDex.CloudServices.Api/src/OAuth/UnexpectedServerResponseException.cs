/*
 * Exception for a server response the caller did not expect, optionally carrying the IRestResponse
 * for inspection; Response stays null in the constructors that take no response.
 */
using System;
using RestSharp.Portable;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public class UnexpectedServerResponseException : Exception
	{
		public IRestResponse Response { get; private set; }

		public UnexpectedServerResponseException()
		{
		}

		public UnexpectedServerResponseException(string message)
			: base(message)
		{
		}

		public UnexpectedServerResponseException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// This constructor passes no message, so the base exception's default message is used.
		/// </summary>
		public UnexpectedServerResponseException(IRestResponse response)
		{
			Response = response;
		}

		public UnexpectedServerResponseException(string message, IRestResponse response) : base(message)
		{
			Response = response;
		}

		public UnexpectedServerResponseException(string message, Exception inner, IRestResponse response) : base(message, inner)
		{
			Response = response;
		}
	}
}
