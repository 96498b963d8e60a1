namespace TelnoTor.Mobile.BusinessObjects
{
    using System;

    /// <summary>
    /// The TimePunch class stores time interval information,
    /// along with the time card employee information and kronos information to import the data into kronos.
    /// </summary>
    public class TimePunch
    {
        /// <summary>
        /// PunchDate and PunchTime are the text forms; TimeRecordPunchDate and TimeRecordPunchTime
        /// are the typed forms, and nothing here keeps them in step.
        /// </summary>
        public int TimeRecordID { get; set; }

        public int BranchID { get; set; }

        public string Reason { get; set; }

        public int ReasonID { get; set; }

        /// <summary>
        /// "Additonal" is spelled this way in the serialized name; do not correct it.
        /// </summary>
        public string AdditonalInformation { get; set; }

        /// <summary>
        /// Nullable here but not in TimeRecordDto, so a null must be mapped to some int when
        /// converting.
        /// </summary>
        public int? TimeOffSubTypeId { get; set; }

        public int? AssociatedJobNumber { get; set; }

        public string Caller { get; set; }

        public string PunchDate { get; set; }

        public string PunchTime { get; set; }

        public DateTime TimeRecordPunchDate { get; set; }

        public TimeSpan TimeRecordPunchTime { get; set; }

        public int EmployeeID { get; set; }

        public int JstRelatedId { get; set; }
    }
}
