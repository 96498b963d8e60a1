namespace TelnoTor.Mobile.MelleMex.Models.ClientOptions
{
    /// <summary>
    /// The server's pay type id for each payment kind. Property names match the ShortName of the
    /// PaymentTypes members, which is how a kind finds its id.
    /// </summary>
    public class PayTypeClientOption
    {
        public string Check { get; set; } = PaymentClientOptionDefault.CheckPayType;

        public string ECheck { get; set; } = PaymentClientOptionDefault.ECheckPayType;

        public string CreditCard { get; set; } = PaymentClientOptionDefault.CreditCardPayType;
    }
}
