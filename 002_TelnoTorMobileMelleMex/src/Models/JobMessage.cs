namespace TelnoTor.Mobile.MelleMex.Models
{
    using System;
    using SQLite;

    /// <summary>
    /// A message shown to the technician when a job visit reaches a status, kept on the device
    /// so the job's notifications can list it again.
    /// </summary>
    public class JobMessage : ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public int JobNo { get; set; }

        public int SeqNo { get; set; }

        [Indexed]
        public int EmpNo { get; set; }

        public string Status { get; set; }

        public DateTime DateReceived { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Important messages are listed first.
        /// </summary>
        public bool IsImportant { get; set; }

        public void MarkAsImportant()
        {
            IsImportant = true;
        }
    }
}
