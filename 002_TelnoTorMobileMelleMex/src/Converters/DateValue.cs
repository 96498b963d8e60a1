using System;
using System.Globalization;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Reads a bound date that may come as a DateTime or as text (the service's dates are kept as
    /// text).
    /// </summary>
    internal static class DateValue
    {
        public static bool TryGet(object value, out DateTime dateTime)
        {
            switch (value)
            {
                case DateTime date:
                    dateTime = date;
                    return true;
                case DateTimeOffset offset:
                    dateTime = offset.LocalDateTime;
                    return true;
                case string text:
                    return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime);
                default:
                    dateTime = default(DateTime);
                    return false;
            }
        }
    }
}
