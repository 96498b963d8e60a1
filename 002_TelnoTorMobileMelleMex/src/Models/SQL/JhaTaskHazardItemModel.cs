namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A task or hazard the JHA form offers to pick, in one language, kept on the device. The
    /// server's Id is the same in every language, so the row has a key of its own.
    /// </summary>
    public class JhaTaskHazardItemModel : JhaTaskHazardItem
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int RowId { get; set; }
    }
}
