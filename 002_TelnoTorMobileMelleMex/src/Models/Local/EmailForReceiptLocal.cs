using TelnoTor.Mobile.BusinessObjects.Enums;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued email of a job's receipt report to the chosen recipients.
    /// </summary>
    public class EmailForReceiptLocal : LocallyStoredEntity
    {
        /// <summary>
        /// All recipients, comma separated.
        /// </summary>
        public string Emails { get; set; }

        public SsrsReportType ReportType { get; set; }

        public ServiceReceiptTemplate ReportMode { get; set; }
    }
}
