/*
 * Thrown by CreateAssetAsync and CreateCollectionAsync when the server answers 409 Conflict. It
 * adds nothing to Exception beyond the three usual constructors.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
    public class ResourceAlreadyExistsException : Exception
    {
        public ResourceAlreadyExistsException()
            : base()
        {
        }

        public ResourceAlreadyExistsException( string message )
            : base(message)
        {
        }

        public ResourceAlreadyExistsException( string message, Exception inner )
            : base(message, inner)
        {
        }
    }
}
