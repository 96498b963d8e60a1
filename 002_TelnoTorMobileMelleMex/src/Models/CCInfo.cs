namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// Card data as the card reader sends it or as the payment form collects it. ExpDate is year
    /// first and then month, e.g. "2707".
    /// </summary>
    public class CCInfo
    {
        public string Number { get; set; }

        public string Holder { get; set; }

        public string Cvv { get; set; }

        public string ExpDate { get; set; }
    }
}
