/*
 * Holds the two payment type names, each prefixed with Job-, as constants.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal class PaymentTypeConsts
    {
        public const string Check = "Job-Check";
        public const string Card = "Job-Credit Card";
    }
}
