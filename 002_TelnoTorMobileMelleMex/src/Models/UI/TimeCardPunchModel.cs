/*
 * Display wrapper for a time-card punch. It derives a title from the job number, formats the total
 * hours, and shows punch-in and punch-out as times when they parse.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using System;
    using System.Globalization;
    using System.Linq;
    using BusinessObjects;
    using Helper;
    using Resources;

    internal class TimeCardPunchModel : TimeCardPunch
    {
        public string PunchTypeTitle
        {
            get
            {
                // A blank value means an unknown activity. All-digit values such as "1234" use the
                // job-number text, and any other value is shown as is.
                if (string.IsNullOrWhiteSpace(this.JobNumber))
                {
                    return Texts.TimeCardUnknownActivity;
                }

                if (this.JobNumber.All(char.IsNumber))
                {
                    return string.Format(Texts.JobNo, this.JobNumber);
                }

                return this.JobNumber;
            }
        }

        public string TotalHoursFormatted => TimeHelper.FormatTime(this.TotalHours);

        public string PunchInTime
        {
            get
            {
                // Parsed with the invariant culture. Text that doesn't parse, including null, is
                // returned unchanged.
                if (!DateTime.TryParse(this.TimePunchIn, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time))
                {
                    return this.TimePunchIn;
                }

                return TimeHelper.FormatTodaysTime(time);
            }
        }

        public string PunchOutTime
        {
            get
            {
                // Same parsing and fallback rule as PunchInTime.
                if (!DateTime.TryParse(this.TimePunchOut, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time))
                {
                    return this.TimePunchOut;
                }

                return TimeHelper.FormatTodaysTime(time);
            }
        }
    }
}
