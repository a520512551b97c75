/*
 * Exception type offering the three standard Exception constructors for message and inner
 * exception, with no extra properties or behaviour.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
    public class ForbiddenException : Exception
    {
        public ForbiddenException()
            : base()
        {
        }

        public ForbiddenException( string message )
            : base(message)
        {
        }

        public ForbiddenException( string message, Exception inner )
            : base(message, inner)
        {
        }
    }
}
