namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued request that takes the given systems of a site off test.
    /// </summary>
    public class ClearTestsLocal : LocallyStoredEntity
    {
        public int SiteNo { get; set; }

        public int[] systemNos { get; set; }
    }
}
