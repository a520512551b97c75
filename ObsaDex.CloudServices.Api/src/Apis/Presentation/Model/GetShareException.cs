using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
	/// <summary>
	/// General exception type that will be thrown on Get Share calls.
	/// </summary>
	public class GetShareException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GetShareException"/> class.
		/// </summary>
		public GetShareException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GetShareException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public GetShareException(string message)
			:base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GetShareException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner.</param>
		public GetShareException(string message, Exception inner)
			:base(message, inner)
		{
		}
	}
}
