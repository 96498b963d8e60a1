/*
 * Converts a bound bool to the localized Yes/No text for display, and converts that text back to a
 * nullable bool.
 */
using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Shows a nullable flag as Yes or No, and no value as an empty text.
    /// </summary>
    public class NullableBoolToYesNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and any value that is not a bool both show as empty text.
            if (!(value is bool b))
            {
                return string.Empty;
            }

            return b ? Texts.ButtonYes : Texts.ButtonNo;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (string.IsNullOrEmpty(text))
            {
                // Empty or non-string input reads back as null, so the flag stays unset.
                return null;
            }

            // Any other non-empty text reads back as false, including text that is not No; Yes
            // matches ignoring case.
            return string.Equals(text, Texts.ButtonYes, StringComparison.OrdinalIgnoreCase);
        }
    }
}
