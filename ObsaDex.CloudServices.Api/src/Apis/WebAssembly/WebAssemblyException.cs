/*
 * Defines an exception with an optional message and inner exception; each constructor forwards to
 * the matching Exception constructor.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    public class WebAssemblyException : Exception
    {
        public WebAssemblyException()
        {
        }

        public WebAssemblyException(string message)
            : base(message)
        {
        }

        public WebAssemblyException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
