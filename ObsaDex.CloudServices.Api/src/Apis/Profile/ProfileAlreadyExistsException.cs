using System;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// An exception that is thrown when a profile already exists for the user. 
    /// </summary>
    public class ProfileAlreadyExistsException : Exception
    {
        /// <summary>
        /// Create a new <see cref="ProfileAlreadyExistsException"/>.
        /// </summary>
        public ProfileAlreadyExistsException()
        {
        }

        /// <summary>
        /// Create a new <see cref="ProfileAlreadyExistsException"/> with the given message.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public ProfileAlreadyExistsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Create a new <see cref="ProfileAlreadyExistsException"/> with the specified message and inner exception.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="inner">The inner exception</param>
        public ProfileAlreadyExistsException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
