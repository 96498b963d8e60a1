namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using SQLite;
    using TechPortal.Common.Models;

    /// <summary>
    /// A message from the server, kept on the device for the technician it reached, with the time
    /// it was received.
    /// </summary>
    public class TechMessageModel : TechMessage, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int EmpNo { get; set; }

        public DateTime DateReceived { get; set; }
    }
}
