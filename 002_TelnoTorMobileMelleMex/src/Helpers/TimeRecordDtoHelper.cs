/*
 * Gives a time record's activity time: the punch-in time when it is set, otherwise the punch-out
 * time.
 */
using System;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class TimeRecordDtoHelper
    {
        public static TimeSpan GetActivityTime(this TimeRecordDto timeRecort)
        {
            return timeRecort.PunchInTime ?? timeRecort.PunchOutTime;
        }
    }
}
