/*
 * Report shape holding two viewer lists, one for users with a complete view and one for users with
 * any view, plus the media's duration as a TimeSpan.
 */
using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AnalyticsReportResponse
    {
        public List<AnalyticsViewer> UsersWithCompleteView { get; set; }
        
        public List<AnalyticsViewer> UsersWithAnyView { get; set; }

        public TimeSpan MediaDuration { get; set; }
    }
}
