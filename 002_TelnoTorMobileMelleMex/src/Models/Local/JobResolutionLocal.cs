namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued resolution codes of a job, comma separated.
    /// </summary>
    public class JobResolutionLocal : LocallyStoredEntity
    {
        public short seqNo { get; set; }

        public string resolution { get; set; }
    }
}
