namespace TelnoTor.Mobile.BusinessObjects
{
    using System;

    /// <summary>
    /// DTO class that is used as result for Techportal API method
    /// it is used as transport class for TimePunch class models 
    /// </summary>
    public class TimeRecordDto
    {
        /// <summary>
        /// Carries TimePunch data over the API; the names differ from TimePunch, so the mapping has
        /// to be done by hand.
        /// </summary>
        public int ServerTimeRecordID { get; set; }

        public int BranchNo { get; set; }

        public string Reason { get; set; }

        public int ReasonID { get; set; }

        public int Duration { get; set; }

        public string AdditionalInformation { get; set; }

        /// <summary>
        /// Not nullable: "no subtype" or "no job" must come across as some int value, not null.
        /// </summary>
        public int TimeOffSubTypeId { get; set; }

        public int AssociatedJobNumber { get; set; }

        public string Caller { get; set; }
        
        /// <summary>
        /// Only the punch-in values are nullable, so a record can carry a punch-out without a
        /// punch-in.
        /// </summary>
        public TimeSpan? PunchInTime { get; set; }

        public DateTime? PunchInDate { get; set; }

        public TimeSpan PunchOutTime { get; set; }

        public DateTime PunchOutDate { get; set; }

    }
}
