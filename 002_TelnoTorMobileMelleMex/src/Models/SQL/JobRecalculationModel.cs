namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using System;
    using SQLite;

    /// <summary>
    /// A record that the technician had a job visit recalculated, and whether the server
    /// managed it.
    /// </summary>
    public class JobRecalculationModel : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int JobNo { get; set; }

        public int JobSeqNo { get; set; }

        public int EmpNo { get; set; }

        public DateTime RecalculatedDate { get; set; }

        public bool Recalculated { get; set; }

        public bool RecalculatedSuccessfully { get; set; }
    }
}
