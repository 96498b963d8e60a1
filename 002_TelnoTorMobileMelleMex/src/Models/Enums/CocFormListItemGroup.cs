/*
 * Groups of COC form list items, numbered explicitly from 1 to 3.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum CocFormListItemGroup
    {
        Common = 1,

        FamiliarizationPeriod = 2,

        TermsAndConditions = 3
    }
}
