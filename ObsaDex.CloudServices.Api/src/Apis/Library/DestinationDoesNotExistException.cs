using System;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
	/// <summary>
	/// Thrown when the destination that is trying to be published to does not exist.
	/// </summary>
	public class DestinationDoesNotExistException : LibraryApiException
	{
		/// <summary>Initializes a new instance of the <see cref="DestinationDoesNotExistException" /> class.</summary>
		public DestinationDoesNotExistException()
		{
		}

		/// <summary>Initializes a new instance of the <see cref="DestinationDoesNotExistException" /> class with a specified error message.</summary>
		/// <param name="message">The message that describes the error.</param>
		public DestinationDoesNotExistException(string message) : base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DestinationDoesNotExistException"/> class with a specified error message
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner" /> parameter is not a null reference,
		/// the current exception is raised in a catch block that handles the inner exception.</param>
		public DestinationDoesNotExistException(string message, Exception inner) : base(message, inner)
		{
		}
		
	}
}
