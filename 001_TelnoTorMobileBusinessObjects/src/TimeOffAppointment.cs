/*
 * Holds one time-off appointment with its employee, type, start and end times, state and an
 * optional link to a job.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    using System;
    using TelnoTor.Mobile.BusinessObjects.Enums;

    public class TimeOffAppointment
    {
        #region Public Properties

        public int ServerId { get; set; }
        public int PersonId { get; set; }
        public int EmpNo { get; set; }
        public string EmpId { get; set; }
        public int BranchNo { get; set; }
        public int TimeOffTypeId { get; set; }
        public int? TimeOffSubTypeId { get; set; }
        public string TimeOffType { get; set; }
        public DateTime TimeOffStart { get; set; }
        public DateTime TimeOffEnd { get; set; }
        /// <summary>
        /// Cast to ETimeOffAppointmentState to read it: 10 gives Skipped and 100 gives ReadOnly,
        /// while the default 0 reads as Scheduled.
        /// </summary>
        public byte TimeOffState { get; set; }
        public string ScheduledBy { get; set; }
        public string ScheduledByPhone { get; set; }
        /// <summary>
        /// A null ScheduledTimeStart or ScheduledTimeEnd leaves that scheduled time unset, apart
        /// from the non-nullable TimeOffStart and TimeOffEnd.
        /// </summary>
        public TimeSpan? ScheduledTimeStart { get; set; }
        public TimeSpan? ScheduledTimeEnd { get; set; }
        public string Comments { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// AssociatedJobSeqNo and AssociatedJobNumber are nullable, so an appointment need not be
        /// linked to a job.
        /// </summary>
        public int? AssociatedJobSeqNo { get; set; }
        public int? AssociatedJobNumber { get; set; }
        public string Caller { get; set; }
        public int? RecurringActivityId { get; set; }
        public int CompanyId { get; set; }
        public bool AvailableForTechPortal { get; set; }
        public bool IsVisibleInJobList { get; set; }

        #endregion Public Properties
    }
}
