namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A protective equipment item of the JHA form, in one language, kept on the device. The
    /// server's Id is the same in every language, so the row has a key of its own.
    /// </summary>
    [Table("SqliteJhaFormEquipmentItem")]
    public class JhaFormEquipmentItemModel : JhaFormEquipmentItemDto
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int RowId { get; set; }

        [Indexed]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }
    }
}
