namespace TelnoTor.Mobile.MelleMex.Models
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A contact's authority level, kept on the device and matched on auth_id.
    /// </summary>
    public class ContactAuthorityLevelModel : AuthorityLevel, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }
    }
}
