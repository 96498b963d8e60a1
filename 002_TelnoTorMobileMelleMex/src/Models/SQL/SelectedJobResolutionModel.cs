namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using SQLite;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A resolution chosen for a job by an employee. Id stays the server's resolution id; the row
    /// has a key of its own.
    /// </summary>
    public class SelectedJobResolutionModel : JobResolution
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int RowId { get; set; }

        [Indexed]
        public int JobNo { get; set; }

        [Indexed]
        public int EmpNo { get; set; }
    }
}
