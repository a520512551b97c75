/*
 * Subtype of PresentApiException, so code catching PresentApiException also handles it; it offers
 * the standard empty, message and message-plus-inner constructors.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class InvalidCredentialsException : PresentApiException
    {
        public InvalidCredentialsException()
        {
            
        }

        public InvalidCredentialsException(string message)
            : base(message)
        {            
        }

        public InvalidCredentialsException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
