namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued request to change the type of a site system.
    /// </summary>
    public class SystemTypeChangeRequestLocal : LocallyStoredEntity
    {
        public int SiteNo { get; set; }

        public int BranchNo { get; set; }

        public int CustomerNo { get; set; }

        public int SystemNo { get; set; }

        public string SystemTypeId { get; set; }

        public string SystemType { get; set; }

        /// <summary>
        /// Set offline, so the server can tell a request sent twice.
        /// </summary>
        public string ClientRequestId { get; set; }

        public int? EmployeeActionNo { get; set; }
    }
}
