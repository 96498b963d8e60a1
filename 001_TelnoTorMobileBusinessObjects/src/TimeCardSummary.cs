/*
 * Holds time card totals as strings, so hours and counts are text here and any arithmetic needs
 * parsing first.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    public class TimeCardSummary
    {
        public string TotalHours { get; set; }
        public string TotalJobs { get; set; }
        public string TotalActivities { get; set; }
        public string OtherHours { get; set; }
        public string JobHours { get; set; }
        public string ActivityHours { get; set; }
    }
}
