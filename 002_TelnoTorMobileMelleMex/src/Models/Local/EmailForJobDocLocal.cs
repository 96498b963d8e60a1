namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued email of a job document (a packing slip) to the chosen recipients.
    /// </summary>
    public class EmailForJobDocLocal : LocallyStoredEntity
    {
        public string ImagePath { get; set; }

        public string ImageExt { get; set; }

        public string ImageBytes { get; set; }

        public JobDocumentEntityLocal Document { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// All recipients, comma separated.
        /// </summary>
        public string Emails { get; set; }

        public bool IsAppliedToJob { get; set; }

        protected override void ClearData()
        {
            ImageBytes = null;
            if (Document?.Model != null)
            {
                Document.Model.DocContentString = null;
            }
        }
    }
}
