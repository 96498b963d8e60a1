namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A group of protective equipment items of the JHA form, kept on the device under the
    /// server's id.
    /// </summary>
    public class JhaFormEquipmentItemGroupModel : JhaFormEquipmentItemGroupDto
    {
        [PrimaryKey]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }
    }
}
