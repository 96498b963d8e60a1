/*
 * Language ids start at 1, so the default value 0 matches no member.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum Language
    {
        English = 1,

        French = 2
    }
}
