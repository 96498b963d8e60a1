/*
 * Time and date formatting helpers: hour-minute durations, relative "time ago" wording,
 * today-versus-other-day display, and culture-invariant transfer strings. Display formats use
 * Texts.Culture for localized month and AM/PM names, while the transfer formats use the invariant
 * culture.
 */
using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    public static class TimeHelper
    {
        #region Constants

        public const string TimeFormat = "{0}h {1:00}m";
        public const string DefaultDateFormat = "MMMM d, yyyy";
        public const string DefaultDateFormat2 = "MMM d, yyyy";
        public const string FullDateFormat = "MMM dd, yyyy, HH:mm tt";
        public const string FullDateFormatXaml = "{0:MMM dd, yyyy, HH:mm tt}";
        public const string FullDateFormatAlt = "M/d/yyyy HH:mm tt";
        public const string DefaultTimeFormat = "h\\:mm tt";
        public const string DefaultTimeFormat2 = "h\\:mmtt";
        public const string ShortDateFormat = "M/d/yyyy";
        public const string ShortDateTimeFormat = "M/d/yyyy HH:mm:ss";

        #endregion

        /// <summary>
        /// On Monday this is the previous Friday, three days back; on every other day, including
        /// Sunday, it is yesterday.
        /// </summary>
        public static DateTime PreviousWorkDate => DateTime.Today.DayOfWeek == DayOfWeek.Monday ? DateTime.Today.AddDays(-3) : DateTime.Today.AddDays(-1);

        public static string FormatHours(decimal hours) => FormatTimeSpan(TimeSpan.FromHours((double)hours));

        public static string FormatMinutes(decimal minutes) => FormatTimeSpan(TimeSpan.FromMinutes((double)minutes));

        public static decimal HoursToMinutes(decimal hours) => hours * 60m;

        private static string FormatTimeSpan(TimeSpan timeSpan)
        {
            // Days are folded into the hour count and {1:mm} prints the minute part with two
            // digits; for example, 25.5 hours gives "25h 30m".
            return string.Format("{0}h {1:mm}m", timeSpan.Days * 24 + timeSpan.Hours, timeSpan);
        }

        /// <summary>
        /// Null or empty input gives "-" and text without a colon is returned as is. Otherwise the
        /// parts are inserted verbatim as strings, so "2:5" becomes "2h 5m" with no zero padding.
        /// </summary>
        public static string FormatTime(string hoursAndMinutes)
        {
            if (String.IsNullOrEmpty(hoursAndMinutes))
                return "-";

            var split = hoursAndMinutes.Split(':');
            if (split.Length <= 1) return hoursAndMinutes;
            return String.Format(TimeFormat, split[0], split[1]);
        }

        public static string FormatTime(decimal totalMinutes)
        {
            // Whole hours and remaining minutes, e.g. 125 gives "2h 05m"; fractional minutes are
            // dropped by the int cast.
            return String.Format(TimeFormat, (int)(totalMinutes / 60), (int)(totalMinutes % 60));
        }

        public static string FormatTime(this TimeSpan timeSpan)
        {
            return FormatTime((decimal)timeSpan.TotalMinutes);
        }

        /// <summary>
        /// Parses "H:mm" into total minutes, e.g. "1:30" gives 90. Null, non-numeric or colon-less
        /// input yields 0 because errors are swallowed.
        /// </summary>
        public static decimal GetTotalMinutesFromTimeString(string timeString)
        {
            try
            {
                var arr = timeString.Split(':');
                if (arr.Length > 1)
                {
                    var hours = Convert.ToInt32(arr[0]);
                    var minutes = Convert.ToInt32(arr[1]);
                    return hours * 60m + minutes;
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Returns null for an unset from date, empty text when from is after to, and otherwise the
        /// largest fitting unit, with months counted as 30 days and years as 360. For example, a
        /// 90-minute gap gives TotalHours 1.5, cast to 1, so the singular hour text; 45 days gives
        /// one month.
        /// </summary>
        public static string GetSinceDateTimeToWords(this DateTime from, DateTime to)
        {
            if(from == default(DateTime) || from == default(DateTime).ToLocalTime())
                return null;

            var ts = to - from;
            if(ts.TotalSeconds < 0)
                return string.Empty;
            else if (ts.TotalSeconds < 60)
            {
                return Texts.TimeHelperFewSecondsAgo;
            }
            else if (ts.TotalMinutes >= 1 && ts.TotalMinutes < 60)
            {
                return FormatWordedDateTime((int)ts.TotalMinutes, Texts.TimeHelperMinSingular, Texts.TimeHelperMinPlural);
            }
            else if (ts.TotalHours >= 1 && ts.TotalHours < 24)
            {
                return FormatWordedDateTime((int)ts.TotalHours, Texts.TimeHelperHourSingular, Texts.TimeHelperHourPlural);
            }
            else if (ts.TotalDays >= 1 && ts.TotalDays < 30)
            {
                return FormatWordedDateTime((int)ts.TotalDays, Texts.TimeHelperDaySingular, Texts.TimeHelperDayPlural);
            }
            else if (ts.TotalDays >= 30 && ts.TotalDays < 360)
            {
                return FormatWordedDateTime((int)(ts.TotalDays / 30), Texts.TimeHelperMonthSingular, Texts.TimeHelperMonthPlural);
            }
            else if (ts.TotalDays >= 360)
            {
                return FormatWordedDateTime((int)(ts.TotalDays / 360), Texts.TimeHelperYearSingular, Texts.TimeHelperYearPlural);
            }

            return null;
        }

        private static string FormatWordedDateTime(int number, string singularLabel, string pluralLabel)
        {
            // Counts of 1 or less use the singular label; the plural label is a format string that
            // receives the number.
            return number <= 1 ? singularLabel : String.Format(pluralLabel, number);
        }

        /// <summary>
        /// Today's dates show only the time; other days use the localized FormatNonTodaysDate
        /// pattern with date and time. The out flag tells the caller which form was chosen.
        /// </summary>
        public static string FormatDate(DateTime dt, out bool today)
        {
            today = dt.Date == DateTime.Today;
            if (!today)
                return FormatNonTodaysDate(dt);
            return FormatTodaysTime(dt);
        }

        public static string FormatDate(this DateTime dt) => FormatDate(dt, out var today);

        /// <summary>
        /// Same as FormatDate, except other days are joined as "date, time" without the resource
        /// pattern.
        /// </summary>
        public static string ConvertDate(DateTime dt, out bool today)
        {
            today = dt.Date == DateTime.Today;
            if (!today)
                return ConvertNonTodaysDate(dt);
            return FormatTodaysTime(dt);
        }

        public static string ConvertDate(this DateTime dt) => ConvertDate(dt, out var today);

        /// <summary>
        /// Compares date, hour and minute, so 10:15:02 and 10:15:59 on the same day match.
        /// </summary>
        public static bool IsTheSameMinute(DateTime first, DateTime second)
        {
            if (first.Date == second.Date)
                if (first.TimeOfDay.Hours == second.TimeOfDay.Hours)
                    if (first.TimeOfDay.Minutes == second.TimeOfDay.Minutes) // seconds are irrelevant
                        return true;
            return false;
        }

        public static string FormatTime(DateTime dt) => FormatTodaysTime(dt);

        public static string FormatTodaysTime(DateTime dt) => dt.ToString(DefaultTimeFormat, Texts.Culture);

        public static string FormatTodaysTime(TimeSpan dt) => FormatTodaysTime(DateTime.Today.Add(dt));

        public static string FormatDateValue(DateTime dt) => dt.ToString(DefaultDateFormat2, Texts.Culture);

        public static string FormatNonTodaysDate(DateTime dt) => String.Format(Texts.FormatNonTodaysDate, FormatDateValue(dt), FormatTodaysTime(dt));

        public static string ConvertNonTodaysDate(DateTime dt) => FormatDateValue(dt) + ", " + FormatTodaysTime(dt);

        /// <summary>
        /// Formats with the current culture, not Texts.Culture.
        /// </summary>
        public static string GetTimeString(TimeSpan timeValue, string format = DefaultTimeFormat2) => (DateTime.Today + timeValue).ToString(format);

        /// <summary>
        /// Drops seconds and fractions of a second, keeping date, hour and minute.
        /// </summary>
        public static DateTime TruncateSeconds(this DateTime dateTime) => dateTime.Date + new TimeSpan(dateTime.TimeOfDay.Hours, dateTime.TimeOfDay.Minutes, 0);

        /// <summary>
        /// The invariant culture keeps this output the same whatever the device locale is.
        /// </summary>
        public static string ToTransferDateString(this DateTime date)
            => date.ToString(ShortDateFormat, CultureInfo.InvariantCulture);

        public static string ToTransferDateTimeString(this DateTime date)
            => date.ToString(ShortDateTimeFormat, CultureInfo.InvariantCulture);
    }
}
