/*
 * Exception for a user whose credentials the service rejected; GetProfileAsync raises it when the
 * user API fails with InvalidCredentialsException.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
	public class PresentationUserInvalidCredentials : PresentationClientException
	{
		#region Constructors
		public PresentationUserInvalidCredentials()
		{
		}

		public PresentationUserInvalidCredentials(string message) : base(message)
		{
		}

		public PresentationUserInvalidCredentials(string message, Exception inner) : base(message, inner)
		{
		}
		#endregion Constructors
	}
}
