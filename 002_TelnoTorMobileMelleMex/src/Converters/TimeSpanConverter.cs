/*
 * One-way converter that turns a bound TimeSpan into display text through TimeHelper.FormatTime.
 */
using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Helper;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Shows a duration as "7h 30m"; no value gives "-".
    /// </summary>
    public class TimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a TimeSpan, null included, goes to the string overload with a
            // null string.
            return value is TimeSpan timeSpan ? TimeHelper.FormatTime(timeSpan) : TimeHelper.FormatTime((string)null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Display only: a TwoWay binding throws here on the way back.
            throw new NotSupportedException();
        }
    }
}
