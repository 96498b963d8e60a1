namespace TelnoTor.Mobile.MelleMex.Models.ClientOptions
{
    using Constants;

    /// <summary>
    /// Pay type ids used until the server's PAYTYPES option gives others.
    /// </summary>
    public static class PaymentClientOptionDefault
    {
        public const string CheckPayType = PaymentTypeConsts.Check;

        public const string ECheckPayType = "Job-ECheck";

        public const string CreditCardPayType = PaymentTypeConsts.Card;
    }
}
