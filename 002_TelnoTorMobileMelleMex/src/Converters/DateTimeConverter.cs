using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Helper;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Shows a date and time the app's way: only the time for today, date and time for other
    /// days. Text is parsed first; no value gives an empty text.
    /// </summary>
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DateValue.TryGet(value, out var dateTime) ? TimeHelper.FormatDate(dateTime) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
