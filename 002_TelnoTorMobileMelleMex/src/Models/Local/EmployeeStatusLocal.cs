using System;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued change of the technician's status on a job.
    /// </summary>
    public class EmployeeStatusLocal : LocallyStoredEntity
    {
        public short seqNo { get; set; }

        public string newStatus { get; set; }

        public bool clearJob { get; set; }

        public bool partsPending { get; set; }

        public short? jobLevel { get; set; }

        public int? AdditionalEnrouteMinutes { get; set; }

        public bool IsLastJob { get; set; }

        /// <summary>
        /// Set on the first send and kept when the status is sent again.
        /// </summary>
        public DateTime? sendDate { get; set; }
    }
}
