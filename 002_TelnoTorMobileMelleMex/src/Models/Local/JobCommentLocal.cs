namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued comment on a job.
    /// </summary>
    public class JobCommentLocal : LocallyStoredEntity
    {
        public short seqNo { get; set; }

        public string comment { get; set; }

        public bool IsPublic { get; set; }
    }
}
