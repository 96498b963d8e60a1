using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Helper;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Shows hours as "7h 30m": from "h:mm" text, a number of minutes or a time span.
    /// </summary>
    public class TimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case TimeSpan timeSpan:
                    return TimeHelper.FormatTime(timeSpan);
                case decimal minutes:
                    return TimeHelper.FormatTime(minutes);
                default:
                    return TimeHelper.FormatTime(value?.ToString());
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
