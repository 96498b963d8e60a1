namespace TelnoTor.Mobile.MelleMex.Models
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A place where zone equipment can be installed, kept on the device and matched on
    /// equiploc_id.
    /// </summary>
    public class EquipmentLocationModel : EquipmentLocation, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }
    }
}
