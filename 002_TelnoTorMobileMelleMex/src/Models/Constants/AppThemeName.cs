/*
 * Exposes theme display names from the resource texts, read again on every access, with Default
 * returning whatever Light returns.
 */
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal static class AppThemeName
    {
        public static string Dark => Texts.AppThemeNameDark;
        public static string Neutral => Texts.AppThemeNameNeutral;
        public static string Light => Texts.AppThemeNameLight;
        public static string Default => Light;
    }
}
