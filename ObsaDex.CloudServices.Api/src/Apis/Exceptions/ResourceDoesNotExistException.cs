/*
 * Thrown by most asset and collection calls when the server answers 404. Like the other API
 * exceptions, it only wraps a message and an optional inner exception.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
    public class ResourceDoesNotExistException : Exception
    {
        public ResourceDoesNotExistException()
            : base()
        {
        }

        public ResourceDoesNotExistException( string message )
            : base(message)
        {
        }

        public ResourceDoesNotExistException( string message, Exception inner )
            : base(message, inner)
        {
        }
    }
}
