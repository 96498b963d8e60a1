namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A kind of time off, kept on the device under the server's id, so a type sent again replaces
    /// its row. IsActive is set for the types the server still sends.
    /// </summary>
    public class TimeOffTypeModel : TimeOffType
    {
        [PrimaryKey]
        public new int Id
        {
            get => base.Id;
            set => base.Id = value;
        }

        public bool IsActive { get; set; }
    }
}
