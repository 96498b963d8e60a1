/*
 * Locally stored entity with job and document sequence numbers and one string of email addresses.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    public class LiftInspectionSendEmailLocal : LocallyStoredEntity
    {
        public int JobSeqNo { get; set; }
        public int DocSeqNo { get; set; }
        public string Emails { get; set; }
    }
}
