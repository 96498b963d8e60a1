/*
 * Billing codes whose member names are short code strings. Each has a ResourceText key for its
 * display text, covering item, labor, labor install and trip charges.
 */
using TelnoTor.Mobile.MelleMex.Attributes;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum BillingCode
    {
        [ResourceText("BillingCodeItemBillCode")]
        ITEM,
        
        [ResourceText("BillingCodeLaborCharge")]
        LBRCHG,
        
        [ResourceText("BillingCodeLaborInstallCharge")]
        LBRINS,
        
        [ResourceText("BillingCodeTripCharge")]
        TRPCHG
    }
}
