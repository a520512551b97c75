using System;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
	/// <summary>
	/// Thrown when the Job does not exist
	/// </summary>
	public class JobDoesNotExistException : LibraryApiException
	{
		/// <summary>Initializes a new instance of the <see cref="JobDoesNotExistException" /> class.</summary>
		public JobDoesNotExistException()
		{
		}

		/// <summary>Initializes a new instance of the <see cref="JobDoesNotExistException" /> class with a specified error message.</summary>
		/// <param name="message">The message that describes the error.</param>
		public JobDoesNotExistException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="JobDoesNotExistException"/> class with a specified error message
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner" /> parameter is not a null reference,
		/// the current exception is raised in a catch block that handles the inner exception.</param>
		public JobDoesNotExistException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
