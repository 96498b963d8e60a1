namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A description a job image can be given within its category, kept on the device.
    /// </summary>
    public class ImageDescriptionModel : ImageDescription, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public new int CategoryID
        {
            get => base.CategoryID;
            set => base.CategoryID = value;
        }
    }
}
