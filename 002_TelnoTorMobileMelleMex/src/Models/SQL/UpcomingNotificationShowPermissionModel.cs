namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;

    /// <summary>
    /// Whether the technician lets the app remind of upcoming appointments; on until turned off.
    /// </summary>
    public class UpcomingNotificationShowPermissionModel : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int EmpNo { get; set; }

        public bool AreUpcomingNotificationsAllowedToShow { get; set; } = true;
    }
}
