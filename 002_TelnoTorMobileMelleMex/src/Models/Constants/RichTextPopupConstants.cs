/*
 * Two brace-wrapped tokens named for text and background colour, plus small and large text
 * coefficients of 10 and 75.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    public static class RichTextPopupConstants
    {
        public const string TextColorHtmlTag = "{textColor}";
        public const string BackgroundColorHtmlTag = "{backgroundColor}";

        public const double SmallTextCoefficient = 10;

        public const double LargeTextCoefficient = 75;
    }
}
