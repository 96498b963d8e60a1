namespace TelnoTor.Mobile.MelleMex.Models.SQL
{
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// A technician assigned to a job, as the other assignees page lists them. JobEmpNo is the
    /// technician who asked.
    /// </summary>
    public class AssignedEmployeeModel : AssignedEmployee
    {
        public int JobNo { get; set; }

        public int JobEmpNo { get; set; }
    }
}
