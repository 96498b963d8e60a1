/*
 * Extension methods that truncate, time-zone shift, combine and compare DateTime values to the
 * minute.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class DateTimeHelper
    {
        public static DateTime ToMidnight(this DateTime current)
        {
            // Unlike .Date, this constructor drops Kind, so the result is always Unspecified.
            return new DateTime(current.Year, current.Month, current.Day, 0, 0, 0);
        }

        public static DateTime? GetWithOffset(this DateTime? dateTime, int? minutesOffset,
            bool isForcedOnAnyKind = false)
        {
            if (dateTime == null || dateTime.Value.Kind == DateTimeKind.Unspecified && !isForcedOnAnyKind)
            {
                return dateTime;
            }

            // Adds the target offset minus the value's own offset, which is 0 for Utc and the
            // local zone's offset otherwise. For example, Local 10:00 at UTC+2 with offset 60
            // gives 10:00 + (60 − 120) = 09:00, while Utc 10:00 gives 11:00.
            return dateTime?.AddMinutes(minutesOffset.GetValueOrDefault() - new DateTimeOffset(dateTime.GetValueOrDefault(DateTime.Now)).Offset.TotalMinutes);
        }

        public static DateTime GetWithOffset(this DateTime dateTime, int? minutesOffset, bool isForcedOnAnyKind = false)
        {
            return ((DateTime?)dateTime).GetWithOffset(minutesOffset, isForcedOnAnyKind)!.Value;
        }

        public static DateTime ConstructDateTimeFromTimeSpan(this DateTime date, TimeSpan timeSpan)
        {
            return date.Date + timeSpan;
        }

        public static bool EqualsUpToMinutes(this DateTime dt1, DateTime dt2)
        {
            return dt1.Year == dt2.Year && dt1.DayOfYear == dt2.DayOfYear && dt1.Hour == dt2.Hour &&
                   dt1.Minute == dt2.Minute;
        }

        public static int GetDiffInMinutes(this DateTime dt1, DateTime dt2)
        {
            // Only the times of day count, each cut to whole minutes. For example, 10:30:59 minus
            // 10:00:10 gives 30, and the dates are ignored.
            return (int)dt1.TimeOfDay.TotalMinutes - (int)dt2.TimeOfDay.TotalMinutes;
        }
    }
}
