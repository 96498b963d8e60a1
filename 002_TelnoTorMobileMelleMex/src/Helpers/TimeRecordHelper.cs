/*
 * Checks whether two times fall in the same minute by comparing their minute, hour and day parts.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class TimeRecordHelper
    {
        public static bool IsAppointmentStartedWithinTheSameMinute(DateTime timeOffStart, DateTime timeOffEnd)
        {
            // Seconds are ignored, and because DayOfYear is used, dates a year apart with the same
            // day and minute also match.
            return timeOffStart.Minute == timeOffEnd.Minute && timeOffStart.Hour == timeOffEnd.Hour && timeOffStart.DayOfYear == timeOffEnd.DayOfYear;
        }

        public static bool IsAppointmentStartedWithinTheSameMinute(TimeSpan timeOffStart, TimeSpan timeOffEnd)
        {
            return timeOffStart.Minutes == timeOffEnd.Minutes && timeOffStart.Hours == timeOffEnd.Hours && timeOffStart.Days == timeOffEnd.Days;
        }
    }
}
