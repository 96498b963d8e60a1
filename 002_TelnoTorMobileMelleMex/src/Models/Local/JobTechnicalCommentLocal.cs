namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued technical comment on a job.
    /// </summary>
    public class JobTechnicalCommentLocal : LocallyStoredEntity
    {
        public string comment { get; set; }

        public bool IsPublic { get; set; }
    }
}
