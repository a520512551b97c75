/*
 * Request and response shapes for publishing: a list of publish requests goes in, and a list of
 * created jobs comes out.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class CapturePublishRequest
    {
        public List<PublishRequest> PublishRequests { get; set; }
    }

    public class CapturePublishResponse
    {
        public List<CreateJobResponse> Jobs { get; set; }
    }
}
