/*
 * Exception type with the three usual constructors for no message, a message, or a message with an
 * inner exception, and no state of its own.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Errors
{
    public class UpdateAuthCredentialsException : Exception
    {
        public UpdateAuthCredentialsException()
            : base() {}

        public UpdateAuthCredentialsException( string message )
            : base( message ) {}

        public UpdateAuthCredentialsException( string message, Exception innerException )
            : base( message, innerException ) {}
    }
}
