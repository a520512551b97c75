/*
 * Wraps a list of PublishRequest items. A null list becomes an empty one and the setter is
 * private, so PublishRequests is never null.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class PutFileRequest
    {
        public List<PublishRequest> PublishRequests { get; private set; }

        public PutFileRequest( List<PublishRequest> publishRequests)
        {
            PublishRequests = publishRequests ?? new List<PublishRequest>();
        }
    }
}
