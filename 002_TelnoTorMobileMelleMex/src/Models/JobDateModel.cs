namespace TelnoTor.Mobile.MelleMex.Models
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A day with jobs of the technician and how many, kept on the device per technician.
    /// </summary>
    public class JobDateModel : JobDate, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int EmpNo { get; set; }
    }
}
