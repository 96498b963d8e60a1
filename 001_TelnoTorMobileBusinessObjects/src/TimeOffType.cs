/*
 * Holds one time-off type: its name, int Duration, pay type, line of business and department, plus
 * flags for job-list visibility and CanSplitJob.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    public class TimeOffType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Duration { get; set; }
        public string Details { get; set; }
        public int LangId { get; set; }
        public bool IsVisibleInJobList { get; set; }
        public string PayType { get; set; }
        public string LineOfBusiness { get; set; }
        public string Department { get; set; }
        public bool CanSplitJob { get; set; }
    }
}
