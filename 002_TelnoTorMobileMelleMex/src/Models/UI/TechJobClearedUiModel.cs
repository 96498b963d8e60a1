namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    /// <summary>
    /// A job row of the punch-out list: the job, its sequence and when it was cleared.
    /// </summary>
    public class TechJobClearedUiModel
    {
        public int JobNo { get; set; }

        public int JobSeqNo { get; set; }

        public string ClearedTime { get; set; }
    }
}
