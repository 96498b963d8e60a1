namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A sub-kind of time off, kept on the device in the SqliteTimeOffSubType table.
    /// </summary>
    [Table("SqliteTimeOffSubType")]
    public class TimeOffSubTypeModel : TimeOffSubType
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
