/*
 * Reads the saved theme name and treats both Light and Neutral as light; any other name, including
 * an unset one, is not light.
 */
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models.Constants;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public static class ThemeService
    {
        public static string Name { get => Settings.AppTheme; }

        public static bool IsLight { get => Name == AppThemeName.Light || Name == AppThemeName.Neutral; }
    }
}
