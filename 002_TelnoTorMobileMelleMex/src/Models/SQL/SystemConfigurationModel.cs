namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;
    using TelnoTor.Mobile.MelleMex.Resources;

    /// <summary>
    /// One configuration row (point) of a site system as the system configuration page shows
    /// and edits it; rows are kept per system number and sequence number.
    /// </summary>
    public class SystemConfigurationModel : SystemConfiguration, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public new int SystemNo
        {
            get => base.SystemNo;
            set => base.SystemNo = value;
        }

        /// <summary>
        /// True while the row's serial number is being edited.
        /// </summary>
        [Ignore]
        public bool AddSerialEnabled { get; set; }

        public string ItemNoUi => ItemNo?.Trim();

        /// <summary>
        /// The edit button's text: add when the row has no serial number yet, else edit.
        /// </summary>
        public string ItemMode => string.IsNullOrWhiteSpace(SerialNo) ? Texts.ButtonAddUppercase : Texts.ButtonEditUppercase;
    }
}
