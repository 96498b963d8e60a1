/*
 * Local queue entry that wraps a job document; ClearData blanks only the document's content text
 * and keeps the rest of the model.
 */
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued job document.
    /// </summary>
    public class JobDocumentLocal : LocallyStoredEntity
    {
        public JobDocument Model { get; set; }

        protected override void ClearData()
        {
            if (Model != null)
            {
                Model.DocContentString = null;
            }
        }
    }
}
