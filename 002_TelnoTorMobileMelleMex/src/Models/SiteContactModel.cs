namespace TelnoTor.Mobile.MelleMex.Models
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A contact of the job's site as the additional job info brings it; SiteNo is filled in on
    /// receipt because the server leaves it out.
    /// </summary>
    public class SiteContactModel : MobileContactInfo
    {
        public int SiteNo { get; set; }
    }
}
