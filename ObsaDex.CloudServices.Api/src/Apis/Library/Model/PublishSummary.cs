/*
 * Holds one published item's id, thumbnail Uri, title, type and file name. The internal
 * PublishSummaryResponseModel has the same shape, except that PublishType is a plain string rather
 * than the PublishType type.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class PublishSummary
    {
        public string PublishId { get; set; }

        public Uri ThumbnailUrl { get; set; }

        public string Title { get; set; }

        public PublishType PublishType { get; set; }

        public string FileName { get; set; }
    }

    internal class PublishSummaryResponseModel
    {
        public string PublishId { get; set; }

        public Uri ThumbnailUrl { get; set; }

        public string Title { get; set; }

        public string PublishType { get; set; }

        public string FileName { get; set; }
    }
}
