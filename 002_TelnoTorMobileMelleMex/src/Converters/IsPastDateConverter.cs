/*
 * Tells whether a bound date falls on an earlier calendar day than today, for bindings that mark
 * overdue items. Conversion back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// True when the bound date is before today.
    /// </summary>
    public class IsPastDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the date parts are compared, so earlier today gives false and yesterday at
            // 23:59 gives true. If DateValue.TryGet fails, the result is false.
            return DateValue.TryGet(value, out var date) && date.Date < DateTime.Today;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
