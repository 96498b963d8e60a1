namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using SQLite;

    /// <summary>
    /// One request to the server as the app logs it, until the log is sent.
    /// </summary>
    public class RequestTrackRecordModel : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int EmployeeId { get; set; }

        public string MethodName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public bool IsSynch { get; set; }
    }
}
