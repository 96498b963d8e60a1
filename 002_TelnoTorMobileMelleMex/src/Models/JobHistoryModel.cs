namespace TelnoTor.Mobile.MelleMex.Models
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// One status change in a job's history, kept on the device under the job's number.
    /// </summary>
    public class JobHistoryModel : JobHistory, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public new int JobNo
        {
            get => base.JobNo;
            set => base.JobNo = value;
        }
    }
}
