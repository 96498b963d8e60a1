/*
 * Job-level summary of a system: its site and type, panel location, a requested type change with
 * its id and description, the count of uploaded images, and an optional action number.
 */
namespace TechPortal.Common.Models
{
    public class SystemInfo
    {
        public int JobNo { get; set; }

        public int SiteNo { get; set; }

        public int SystemNo { get; set; }

        public string CsNo { get; set; }

        public string SysTypeId { get; set; }

        public string SysType { get; set; }

        public string PanelLocation { get; set; }

        public bool IsSysTypeUpdateRequired { get; set; }

        public string NewSysTypeRequestedId { get; set; }

        public string NewSysTypeRequestedDesc { get; set; }

        public int UploadedImagesCount { get; set; }

        public int? EmployeeActionNo { get; set; }
    }
}
