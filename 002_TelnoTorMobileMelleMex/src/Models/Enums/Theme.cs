/*
 * App colour themes, with Light as 0 and therefore the default.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum Theme
    {
        Light = 0,
        Dark = 1
    }
}
