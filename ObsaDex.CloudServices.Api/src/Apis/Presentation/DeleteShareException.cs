/*
 * Exception raised by ShareApi.DeleteShareAsync when the reply is anything but 200 OK, with the
 * response's error string as its message.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class DeleteShareException : Exception
    {
        public DeleteShareException(string message)
            : base(message)
        {
        }

        public DeleteShareException()
        {
        }

        public DeleteShareException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
