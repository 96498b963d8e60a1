/*
 * Lists int and string forms of First, Second and Range; Unknown is 0, the default value.
 */
namespace TelnoTor.Mobile.BusinessObjects.Enums
{
    public enum BusinessOptionItemRange
    {
        Unknown,
        FirstInt,
        FirstString,
        SecondInt,
        SecondString,
        RangeInt,
        RangeString
    }
}
