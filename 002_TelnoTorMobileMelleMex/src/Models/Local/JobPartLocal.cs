namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued new or changed part line of a job; a line not yet numbered by the server has a
    /// number of zero or below.
    /// </summary>
    public class JobPartLocal : LocallyStoredEntity
    {
        public int job_no { get; set; }

        public short jobline_no { get; set; }

        public short? syscfg_seqno { get; set; }
    }
}
