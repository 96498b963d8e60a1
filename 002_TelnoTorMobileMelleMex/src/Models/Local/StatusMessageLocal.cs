namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued request for the messages that go with a job status.
    /// </summary>
    public class StatusMessageLocal : LocallyStoredEntity
    {
        public int SeqNo { get; set; }

        public int SiteNo { get; set; }

        public int CustNo { get; set; }

        public string StatusName { get; set; }
    }
}
