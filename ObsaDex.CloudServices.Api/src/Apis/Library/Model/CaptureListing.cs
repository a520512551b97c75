/*
 * Data shapes for a capture listing of publish summaries and for one capture's publish id.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class CaptureListing
    {
        public List<PublishSummary> Publishes { get; set; }
    }

    public class CaptureDetail
    {
        public string PublishId { get; set; }
    }
}
