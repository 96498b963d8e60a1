/*
 * Formats a time-card period summary: job, activity, other and total hours, job and activity
 * counts, and totals that add a PTO amount supplied by the caller.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using BusinessObjects;
    using Helper;
    using Resources;

    internal class TimeCardSummaryUiModel : TimeCardSummary
    {
        public string JobHoursFormatted => TimeHelper.FormatTime(this.JobHours);

        public string ActivityHoursFormatted => TimeHelper.FormatTime(this.ActivityHours);
    
        public string OtherHoursFormatted => TimeHelper.FormatTime(this.OtherHours);

        public string TotalHoursFormatted => TimeHelper.FormatTime(this.TotalHours);

        /// <summary>
        /// A blank count yields null rather than a label, and a non-blank count is inserted as
        /// text.
        /// </summary>
        public string TotalJobsFormatted => string.IsNullOrWhiteSpace(this.TotalJobs) ? null : string.Format(Texts.JobsCount, this.TotalJobs);

        public string TotalActivitiesFormatted => string.IsNullOrWhiteSpace(this.TotalActivities) ? null : string.Format(Texts.ActivitiesCount, this.TotalActivities);

        /// <summary>
        /// Defaults to 0, so the with-PTO totals match the plain ones until the caller sets it.
        /// </summary>
        public decimal PtoToUseTotalMinutes { get; set; }

        public decimal OtherHoursTotalMinutes => TimeHelper.GetTotalMinutesFromTimeString(this.OtherHours);

        public decimal TotalHoursInMinutes => TimeHelper.GetTotalMinutesFromTimeString(this.TotalHours);

        /// <summary>
        /// Minutes parsed from the time string plus the PTO minutes are formatted together.
        /// </summary>
        public string OtherHoursWithPtoFormatted => TimeHelper.FormatTime(this.OtherHoursTotalMinutes + this.PtoToUseTotalMinutes);

        public string TotalHoursWithPtoFormatted => TimeHelper.FormatTime(this.TotalHoursInMinutes + this.PtoToUseTotalMinutes);
    }
}
