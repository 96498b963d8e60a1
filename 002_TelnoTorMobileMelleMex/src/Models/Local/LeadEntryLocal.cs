/*
 * Local queue entry for a sales lead. It holds the name, contact details, site type and comment as
 * flat strings instead of a wrapped model, and has no ClearData override of its own.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued sales lead (prospect).
    /// </summary>
    public class LeadEntryLocal : LocallyStoredEntity
    {
        public string leadName { get; set; }

        public string leadAddress { get; set; }

        public string leadCity { get; set; }

        public string leadState { get; set; }

        public string leadZipCode { get; set; }

        public string leadPhone { get; set; }

        public string leadEmail { get; set; }

        public string leadSiteType { get; set; }

        public string leadComment { get; set; }
    }
}
