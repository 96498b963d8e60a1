/*
 * Converts a flag to the localised Yes or No button text, and back again. Anything that is not a
 * true bool shows No.
 */
using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Shows a flag as Yes or No.
    /// </summary>
    public class BoolToYesNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, a non-bool value or false all give Texts.ButtonNo.
            return value is bool b && b ? Texts.ButtonYes : Texts.ButtonNo;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only text matching Texts.ButtonYes, ignoring case, gives true. Null or any other
            // string gives false.
            return string.Equals(value as string, Texts.ButtonYes, StringComparison.OrdinalIgnoreCase);
        }
    }
}
