/*
 * Exception type that carries only a message and an optional inner exception through the three
 * standard Exception constructors; it adds no members.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
    public class DeserializationFailureException : Exception
    {
        public DeserializationFailureException()
            : base()
        {
        }

        public DeserializationFailureException( string message )
            : base(message)
        {
        }

        public DeserializationFailureException( string message, Exception inner )
            : base(message, inner)
        {
        }
    }
}
