/*
 * HttpStatusCode in .NET Framework has no named members for 422 and 429, so these casts supply
 * them.
 */
using System.Net;

namespace ObsaDex.CloudServices.Api
{
    public static class WebDAVStatusCodes
    {
        public const HttpStatusCode UnprocessableEntity = (HttpStatusCode)422;

        public const HttpStatusCode TooManyRequests = (HttpStatusCode)429;
    }
}
