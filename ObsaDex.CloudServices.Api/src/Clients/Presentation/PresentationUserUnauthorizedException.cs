/*
 * Exception for a user the presentation service does not authorize, raised by profile and
 * entitlement calls on UnauthorizedUserException.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
	public class PresentationUserUnauthorizedException : PresentationClientException
	{
		#region Constructors
		public PresentationUserUnauthorizedException()
		{
		}

		public PresentationUserUnauthorizedException(string message) : base(message)
		{
		}

		public PresentationUserUnauthorizedException(string message, Exception inner) : base(message, inner)
		{
		}
		#endregion Constructors
	}
}
