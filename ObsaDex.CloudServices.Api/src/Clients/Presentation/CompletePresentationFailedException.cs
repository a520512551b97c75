/*
 * Exception type for a failed presentation completion, with the standard three constructors; it
 * carries nothing beyond a message and an optional inner exception.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    public class CompletePresentationFailedException : Exception
    {
        public CompletePresentationFailedException()
        {
        }

        public CompletePresentationFailedException(string message) : base(message)
        {
        }

        public CompletePresentationFailedException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
