namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A category that a job image is sent under, kept on the device.
    /// </summary>
    public class ImageCategoryModel : ImageCategory, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }
    }
}
