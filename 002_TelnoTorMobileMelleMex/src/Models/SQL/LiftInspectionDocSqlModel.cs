namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A lift inspection document of a job, as the app keeps it; one made on the device points
    /// at the queued record that sends it.
    /// </summary>
    public class LiftInspectionDocSqlModel : LiftInspectionDoc, ISqlModel
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        [Indexed]
        public new int JobNo
        {
            get => base.JobNo;
            set => base.JobNo = value;
        }

        /// <summary>
        /// Id of the LocallyStoredEntity that sends this document, when it was made here.
        /// </summary>
        public int? RelatedLiftInspectionId { get; set; }
    }
}
