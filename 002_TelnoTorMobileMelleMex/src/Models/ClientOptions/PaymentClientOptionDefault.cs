namespace TelnoTor.Mobile.MelleMex.Models.ClientOptions
{
    /// <summary>
    /// Pay type ids used until the PAYTYPES client option gives others.
    /// </summary>
    public static class PaymentClientOptionDefault
    {
        public const string CheckPayType = "CK";
        public const string ECheckPayType = "EC";
        public const string CreditCardPayType = "CC";
    }
}
