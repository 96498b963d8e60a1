namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A contact type, kept on the device and matched on ctactype_id.
    /// </summary>
    public class ContactTypeModel : ContactType, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }
    }
}
