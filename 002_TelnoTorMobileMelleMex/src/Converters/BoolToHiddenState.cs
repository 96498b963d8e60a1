using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Turns a "hidden" flag into a visibility: true hides, false or no value shows.
    /// </summary>
    public class BoolToHiddenState : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool hidden && hidden);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool visible && visible);
        }
    }
}
