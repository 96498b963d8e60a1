/*
 * Three levels of billing summary detail: simple, detailed, or all.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum BillingSummaryVisibility
    {
        Simple,
        Detailed,
        All
    }
}
