/*
 * A page of publishes in public and internal response forms; the next page's start index is
 * nullable.
 */
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class PublishListing
    {
        public int? NextPageStartIndex { get; set; }

        public List<PublishSummary> Publishes { get; set; }
    }

    internal class PublishListingResponseModel
    {
        public int? NextPageStartIndex { get; set; }

        public List<PublishSummaryResponseModel> Publishes { get; set; }
    }
}
