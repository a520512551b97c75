/*
 * Thrown by ShareApi.UpdateShareAsync for any status other than 204 No Content, carrying the
 * response's error string; derives from Exception directly.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class UpdateShareException : Exception
    {
        public UpdateShareException()
        {
        }

        public UpdateShareException(string message)
            : base(message)
        {
        }

        public UpdateShareException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
