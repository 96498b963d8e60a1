/*
 * Request to change a system's type, naming branch, customer, site, system, job and employee, and
 * carrying the new type id and type text.
 */
namespace TechPortal.Common.Models
{
    public class SystemTypeChangeRequest
    {
        public int BranchNo { get; set; }

        public int CustomerNo { get; set; }

        public int SiteNo { get; set; }

        public int SystemNo { get; set; }

        public string SystemTypeId { get; set; }

        public string SystemType { get; set; }

        public int EmpNo { get; set; }

        public int JobNo { get; set; }
    }
}
