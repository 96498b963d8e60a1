/*
 * Holds a technician's time record as one kind of LocallyStoredEntity, so the base stores it in
 * the shared table, with these fields written into JsonString by SerializeObject and read back by
 * GetEntity<LocalTimeRecord>.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued time record of the technician, sent as a time off appointment.
    /// </summary>
    public class LocalTimeRecord : LocallyStoredEntity
    {
        public int RecordId { get; set; }

        public int ServerTimeRecordID { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public string Reason { get; set; }

        public int ReasonID { get; set; }

        public int? TimeOffSubTypeId { get; set; }

        public int? AssociatedJobNumber { get; set; }

        public int BranchNo { get; set; }

        public string Caller { get; set; }

        public string AdditionalInformation { get; set; }
    }
}
