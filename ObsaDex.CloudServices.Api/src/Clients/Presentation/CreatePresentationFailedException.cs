/*
 * Exception type for a failed presentation creation, with the same three standard constructors; it
 * holds only a message and an optional inner exception.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    public class CreatePresentationFailedException : Exception
    {
        public CreatePresentationFailedException()
        {
        }

        public CreatePresentationFailedException(string message) : base(message)
        {
        }

        public CreatePresentationFailedException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
