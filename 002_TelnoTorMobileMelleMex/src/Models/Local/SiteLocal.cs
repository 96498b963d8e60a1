namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued change of a site's subdivision or cross street.
    /// </summary>
    public class SiteLocal : LocallyStoredEntity
    {
        public int SiteNo { get; set; }

        public string SubDivision { get; set; }

        public string CrossStreet { get; set; }
    }
}
