using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Helper;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Shows the date part only, as "MMM d, yyyy"; no value gives an empty text.
    /// </summary>
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DateValue.TryGet(value, out var dateTime) ? TimeHelper.FormatDateValue(dateTime) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
