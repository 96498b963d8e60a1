namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued payment taken on a job.
    /// </summary>
    public class JobPaymentLocal : LocallyStoredEntity
    {
        public decimal amount { get; set; }

        public string paymentType { get; set; }
    }
}
