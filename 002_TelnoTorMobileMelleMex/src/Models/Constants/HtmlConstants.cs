/*
 * Holds a viewport meta tag that fixes HTML content to device width at scale 1.0 and disables user
 * zoom.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    public static class HtmlConstants
    {
        public const string ScallingTag = "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no\">";
    }
}
