namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;

    /// <summary>
    /// Badge entry of a stored record (Id is the LocallyStoredEntity's) that the technician has
    /// not dismissed yet.
    /// </summary>
    public class NotificationModel : ISqlModel
    {
        [PrimaryKey, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int EmpNo { get; set; }

        public bool IsSeen { get; set; }
    }
}
