namespace TelnoTor.Mobile.MelleMex.Models
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A manufacturer issue type as the server sends it when asked for those changed since a date.
    /// </summary>
    public class ManufacturerIssueTypeModel : ManufacturerIssueType
    {
    }
}
