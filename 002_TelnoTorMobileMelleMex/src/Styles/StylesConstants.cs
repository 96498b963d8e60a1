/*
 * Composite format string that shows month/day/year and 24-hour time without seconds.
 */
namespace TelnoTor.Mobile.MelleMex.Styles
{
    public static class StylesConstants
    {
        public static string DateTimeFormatWithoutSeconds = "{0:MM/dd/yyyy HH:mm}";
    }
}
