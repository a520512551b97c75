/*
 * Exception thrown by ShareApi.CreateShareAsync when the reply is not 201 Created; it derives
 * directly from Exception, not PresentApiException.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class CreateShareException : Exception
    {
        public CreateShareException()
        {
        }

        public CreateShareException(string message)
            : base(message)
        {
        }

        public CreateShareException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
