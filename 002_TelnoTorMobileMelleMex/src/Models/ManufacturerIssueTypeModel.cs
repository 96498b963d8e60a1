namespace TelnoTor.Mobile.MelleMex.Models
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A manufacturer issue type as the server sends it when asked for those changed since a date;
    /// the issue-type picker shows the item's text.
    /// </summary>
    public class ManufacturerIssueTypeModel : ManufacturerIssueType
    {
        public override string ToString() => Name;
    }
}
