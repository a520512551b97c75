/*
 * Subtype of PresentApiException with the standard empty, message and message-plus-inner
 * constructors, so handlers catching PresentApiException also catch it.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class ServiceUnavailableException : PresentApiException
    {
        public ServiceUnavailableException()
        {            
        }

        public ServiceUnavailableException(string message)
            : base(message)
        {            
        }

        public ServiceUnavailableException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
