namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A task or hazard the JHA form offers to pick.
    /// </summary>
    public class JhaTaskHazardItemModel : JhaTaskHazardItem
    {
    }
}
