namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    using System;
    using SQLite;

    /// <summary>
    /// The time a technician went offline and came back, one row per technician (Id is the
    /// employee number) until it is logged.
    /// </summary>
    public class OfflineModeLocal : ISqlModel
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int EmpNo { get; set; }

        public DateTime OfflineStartDate { get; set; }

        public DateTime OfflineEndDate { get; set; }
    }
}
