namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued request that puts the given systems on test for some hours.
    /// </summary>
    public class SetToTestLocal : LocallyStoredEntity
    {
        public int[] SystemNo { get; set; }

        public string testCategory { get; set; }

        public int testHours { get; set; }
    }
}
