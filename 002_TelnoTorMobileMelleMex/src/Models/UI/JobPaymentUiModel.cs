/*
 * Wraps a job payment for display, with a localized payment-type label and flags that pick which
 * payment field a view shows; the check, routing and card number properties all read the same
 * PaymentNumber.
 */
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	internal class JobPaymentUiModel : JobPaymentModel
	{
		public JobPaymentUiModel() { }

		public JobPaymentUiModel(JobPayment payment) : base(payment) { }

		public string PaymentTypeString => ResourceTextHelper.GetResourceText(PaymentType);
		public string CheckNumber => PaymentNumber;
		public string RoutingNumber => PaymentNumber;
		public string CardNumber => PaymentNumber;
		public bool IsCreditCard => PaymentType == PaymentTypes.CreditCard;
		public bool IsECheck => PaymentType == PaymentTypes.ECheck;
		public bool IsCheck => PaymentType == PaymentTypes.Check;
	}
}
