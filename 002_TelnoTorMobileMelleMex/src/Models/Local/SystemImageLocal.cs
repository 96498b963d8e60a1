/*
 * Local queue entry for a site system image. It holds the document model with its doc type, site
 * and system numbers, an optional employee action and a client request id; ClearData blanks only
 * the image content text.
 */
using TechPortal.Common.Enums;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued image of a site system.
    /// </summary>
    public class SystemImageLocal : LocallyStoredEntity
    {
        public JobDocument Model { get; set; }

        public TechDocCode DocType { get; set; }

        public int SiteNo { get; set; }

        public int SystemNo { get; set; }

        public int? EmployeeActionNo { get; set; }

        public string ClientRequestId { get; set; }

        protected override void ClearData()
        {
            if (Model != null)
            {
                Model.DocContentString = null;
            }
        }
    }
}
