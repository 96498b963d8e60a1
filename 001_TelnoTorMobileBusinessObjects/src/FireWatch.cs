/*
 * Declares the FireWatch record and the HomeArrivalReportStatus enum; both are plain data with no
 * logic.
 */
using System;
using TelnoTor.Mobile.BusinessObjects.Enums;

namespace TelnoTor.Mobile.BusinessObjects
{
    public class FireWatch
    {
        public int Id { get; set; }
        public int JobNo { get; set; }
        public int EmpNo { get; set; }
        public int SeqNo { get; set; }
        public string License { get; set; }
        public string Issue { get; set; }
        public DateTime TimeStart { get; set; }
        /// <summary>
        /// A null TimeEnd leaves the end unset, while TimeStart always has a value.
        /// </summary>
        public DateTime? TimeEnd { get; set; }
        public int ExpectedDuration { get; set; }
        public DateTime CreateDate { get; set; }
        public int? PrimaryId { get; set; }
    }

    /// <summary>
    /// Required is 0, so a default-initialized field reads as Required.
    /// </summary>
    public enum HomeArrivalReportStatus
    {
        Required,
        NotRequired,
        Reported,
        RequiredCorrupted
    }
}
