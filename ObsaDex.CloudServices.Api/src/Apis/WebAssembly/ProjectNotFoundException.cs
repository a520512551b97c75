/*
 * Defines an exception with an optional message and inner exception; each constructor forwards to
 * the matching Exception constructor.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.WebAssembly
{
    public class ProjectNotFoundException : Exception
    {
        public ProjectNotFoundException()
        {
        }

        public ProjectNotFoundException(string message)
            : base(message)
        {
        }

        public ProjectNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
