/*
 * Holds one viewer's ObsaDexId, first and last name, a decimal PercentViewed and an integer
 * ViewCount, as held in both lists of AnalyticsReportResponse.
 */
namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AnalyticsViewer
    {
        public string ObsaDexId { get; set; }
        
        public string FirstName { get; set; }
        
        public string LastName { get; set; }
        
        public decimal PercentViewed { get; set; }

        public int ViewCount { get; set; }
    }
}
