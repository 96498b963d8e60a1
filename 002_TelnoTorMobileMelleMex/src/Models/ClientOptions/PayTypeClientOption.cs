namespace TelnoTor.Mobile.MelleMex.Models.ClientOptions
{
    /// <summary>
    /// The server's pay type id for each payment type; property names match the ShortName of
    /// the PaymentTypes members.
    /// </summary>
    public class PayTypeClientOption
    {
        public string Check { get; set; }
        public string ECheck { get; set; }
        public string CreditCard { get; set; }
    }
}
