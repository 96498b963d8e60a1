using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Shows a done flag as a marker image: a check mark when done, a red dot when not.
    /// </summary>
    public class BoolToStatusMarkerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (FileImageSource)ImageSource.FromFile(value is bool done && done ? "checkmark" : "redDotMarker");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
