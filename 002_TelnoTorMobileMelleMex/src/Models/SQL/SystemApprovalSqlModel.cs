namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// The approval of a job's system, as the app keeps it.
    /// </summary>
    public class SystemApprovalSqlModel : SystemApproval, ISqlModel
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
