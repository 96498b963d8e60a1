/*
 * Display model for a time record: a translated reason title, a settable TotalHours span, punch
 * dates combined with punch times into full date-times, and formatted time labels.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using System;
    using BusinessObjects;
    using Helper;
    using Helpers.Translation;
    using JetBrains.Annotations;

    public class TimeRecordUiModel : TimeRecordDto
    {
        [UsedImplicitly]
        public string ReasonTitle => TimeOffTranslationHelper.TranslateTimeOffType(this.Reason);

        [UsedImplicitly]
        public TimeSpan TotalHours { get; set; }

        [UsedImplicitly]
        public DateTime FullPunchOutDateTime
        {
            get
            {
                // Only the hours and minutes of PunchOutTime are added, so seconds are dropped.
                // For example, a time of 17:45:30 adds 17 hours and 45 minutes to the date.
                var date = this.PunchOutDate;

                date = date.AddHours(this.PunchOutTime.Hours);
                return date.AddMinutes(this.PunchOutTime.Minutes);
            }
        }

        [UsedImplicitly]
        public DateTime? FullPunchInDateTime
        {
            get
            {
                var date = this.PunchInDate;

                // A missing punch-in date yields null. When the date is present, PunchInTime must
                // also have a value, because its Value is read.
                if (!date.HasValue)
                {
                    return null;
                }

                date = date.Value.AddHours(this.PunchInTime.Value.Hours);
                return date.Value.AddMinutes(this.PunchInTime.Value.Minutes);
            }
        }

        [UsedImplicitly]
        public string PunchOutTimeTitle => TimeHelper.FormatTodaysTime(this.PunchOutTime);

        /// <summary>
        /// A null punch-in time gives a null title instead of a formatted time.
        /// </summary>
        [UsedImplicitly]
        public string PunchInTimeTitle => this.PunchInTime == null ? null : TimeHelper.FormatTodaysTime(this.PunchInTime.Value);
    }
}
