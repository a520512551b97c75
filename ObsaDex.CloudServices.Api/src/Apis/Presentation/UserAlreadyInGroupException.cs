/*
 * Thrown with no message by GroupApi whenever the server answers 409 Conflict, from any group
 * call; it derives from Exception, not PresentApiException.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class UserAlreadyInGroupException : Exception
    {
        public UserAlreadyInGroupException()
        {
        }

        public UserAlreadyInGroupException(string message)
            : base(message)
        {
        }

        public UserAlreadyInGroupException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
