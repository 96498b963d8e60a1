using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued document (or image) for a job, of the given document type.
    /// </summary>
    public class JobDocumentEntityLocal : LocallyStoredEntity
    {
        public JobDocument Model { get; set; }

        public TechDocCode DocType { get; set; }

        protected override void ClearData()
        {
            if (Model != null)
            {
                Model.DocContentString = null;
            }
        }
    }
}
