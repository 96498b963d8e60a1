/*
 * Payment methods with two attributes: a Display ShortName equal to the member name, and a
 * ResourceText key for the label. Renaming a member leaves its ShortName unchanged.
 */
using System.ComponentModel.DataAnnotations;
using TelnoTor.Mobile.MelleMex.Attributes;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum PaymentTypes
    {
        [Display(ShortName = "Check")]
        [ResourceText("PaymentTypeCheck")]
        Check,
        
        [Display(ShortName = "ECheck")]
        [ResourceText("PaymentTypeECheck")]
        ECheck,
        
        [Display(ShortName = "CreditCard")]
        [ResourceText("PaymentTypeCreditCard")]
        CreditCard
    }
}
