/*
 * Lists areas for an option item; Unknown is 0, the default value.
 */
namespace TelnoTor.Mobile.BusinessObjects.Enums
{
    public enum BusinessOptionItemArea
    {
        Unknown,
        KronosCloud,
        NationalAccount,
    }
}
