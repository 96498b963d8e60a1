namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued signature of a job, as a base64 image.
    /// </summary>
    public class JobSignatureLocal : LocallyStoredEntity
    {
        public int seqNo { get; set; }

        public string JobSignatureType { get; set; }

        public string base64ImgString { get; set; }

        protected override void ClearData()
        {
            base64ImgString = null;
        }
    }
}
