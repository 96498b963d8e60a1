using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class ColorHelper
    {
        /// <summary>
        /// Builds "#RRGGBB" from components in the 0 to 1 range; alpha is left out and the cast
        /// truncates, e.g. 0.5 becomes 127, which is 7F.
        /// </summary>
        public static string ToHexColor(this Color color)
        {
            // prefix of # (hash), the convert to int multipled by 255
            return string.Format("#{0:X2}{1:X2}{2:X2}",
                // red
                (int)(color.R * 255),
                // green
                (int)(color.G * 255),
                // blue
                (int)(color.B * 255));
        }
    }
}
