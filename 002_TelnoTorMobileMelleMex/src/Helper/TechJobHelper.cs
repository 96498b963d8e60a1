/*
 * Maps a tech job's employee status string to per-status values, colors, image names and display
 * text. The GetValueBasedOnEmployeeStatus overloads are the central switch. The other members feed
 * them status-specific arguments, and the formatted date text also loads the last status-change
 * dates through App.DataClient and shifts them by the site's UTC offset. Status matching is exact
 * and case-sensitive.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    public static class TechJobHelper
    {
        public static string[] JobStatuses = new string[] { "Assigned", "En-Route", "On-site", "Cleared" };
        public static string[] JobStatusPriorityOrderArray = new string[] { "Assigned", "En-Route", "On-site", "Cleared", "Recalled", "Warehouse Issued" };


        #region SetValueBasedOnEmployeeStatus

        public static void SetValueBasedOnEmployeeStatus(string employeeStatus, Action assigned, Action enroute, Action onsite,
            Action cleared, Action recalled, Action @default)
        {
            switch (employeeStatus)
            {
                case "Assigned":
                    assigned?.Invoke();
                    break;
                case "En-Route":
                    enroute?.Invoke();
                    break;
                case "On-site":
                    onsite?.Invoke();
                    break;
                case "Cleared":
                    cleared?.Invoke();
                    break;
                case "Recalled":
                    recalled?.Invoke();
                    break;
                default:
                    @default?.Invoke();
                    break;
            }
        }

        /// <summary>
        /// Returns the supplied nullable for the status unchanged, so a chosen null stays null.
        /// </summary>
        public static T? GetValueBasedOnEmployeeStatus<T>(string employeeStatus,
            T? assigned, T? enroute, T? onsite,
            T? cleared, T? recalled, T? @default) where T : struct
        {
            switch (employeeStatus)
            {
                case "Assigned":
                    return assigned;
                case "En-Route":
                    return enroute;
                case "On-site":
                    return onsite;
                case "Cleared":
                    return cleared;
                case "Recalled":
                    return recalled;
                default:
                    return @default;
            }
        }

        public static T GetValueBasedOnEmployeeStatus<T>(string employeeStatus,
            T? assigned, T? enroute, T? onsite,
            T? cleared, T? @default) where T : struct
            => GetValueBasedOnEmployeeStatus(employeeStatus, assigned, enroute, onsite, cleared, @default, @default).GetValueOrDefault();

        /// <summary>
        /// Only this overload and the one below recognize "Open".
        /// </summary>
        public static T GetValueBasedOnEmployeeStatus<T>(string employeeStatus,
            T assigned, T enroute, T onsite,
            T cleared, T recalled, T open, T @default)
        {

            switch (employeeStatus)
            {
                case "Assigned":
                    return assigned;
                case "En-Route":
                    return enroute;
                case "On-site":
                    return onsite;
                case "Cleared":
                    return cleared;
                case "Recalled":
                    return recalled;
                case "Open":
                    return open;
                default:
                    return @default;
            }
        }

        public static T GetValueBasedOnEmployeeStatus<T>(string employeeStatus,
            T assigned, T enroute, T onsite,
            T cleared, T open, T @default)
            => GetValueBasedOnEmployeeStatus(employeeStatus, assigned, enroute, onsite, cleared, open, @default, @default);

        /// <summary>
        /// Recalled, Open and unknown statuses reuse the Assigned RGB value.
        /// </summary>
        public static Color GetUiColor(string employeeStatus)
            => GetValueBasedOnEmployeeStatus(employeeStatus, Color.FromRgb(78, 172, 251), Color.FromRgb(157, 78, 218), Color.FromRgb(255, 149, 0),
                Color.FromRgb(50, 186, 182), Color.FromRgb(78, 172, 251), Color.FromRgb(78, 172, 251));

        #endregion SetValueBasedOnEmployeeStatus


        /// <summary>
        /// Builds a job's status line: Assigned and Recalled show the scheduled title, En-Route and
        /// On-site show when that status was set, and Cleared shows the en-route-to-clear span.
        /// Open or any other status returns the literal "Open", and a null job returns null.
        /// </summary>
        public static async Task<string> GetFormattedEmployeeStatusDateTimeAsync(TechJobModel job)
        {
            if (job == null)
                return null;

            var assignedDate = TimeHelper.FormatDate(job.ScheduledDateOrder, out var isDateToday);
            // The separator is a space when the scheduled date is today, where only a time is
            // shown, and a newline otherwise.
            var assignedTitle = string.Format(Texts.TechJobScheduledFor, isDateToday ? " " : Environment.NewLine, assignedDate);

            var enrouteDate = await job.GetSiteTimeStatusChangeDateAsync("En-Route").ConfigureAwait(false);
            var onsiteDate = await job.GetSiteTimeStatusChangeDateAsync("On-site").ConfigureAwait(false);
            var clearDate = await job.GetSiteTimeStatusChangeDateAsync("Cleared").ConfigureAwait(false);

            var enrouteText = GetEmployeeStatusDateTimeInfo(enrouteDate, assignedTitle);
            var onsiteText = GetEmployeeStatusDateTimeInfo(onsiteDate, assignedTitle);

            string clearText;
            // Without both an en-route and a clear date, the Cleared text falls back to the
            // scheduled title.
            if (enrouteDate.HasValue && clearDate.HasValue)
            {
                // If both dates are today, the result is "start – end" times. Otherwise the
                // en-route date is prefixed with a line break and the clear date is shown with its
                // date part. For example, en-route yesterday and cleared today still prints the
                // full clear date.
                var arrivedAndLeft = (enrouteDate.Value.Date == DateTime.Today && clearDate.Value.Date == DateTime.Today) ?
                                    $"{TimeHelper.FormatTodaysTime(enrouteDate.Value)} – {TimeHelper.FormatTodaysTime(clearDate.Value)}" :
                                    (enrouteDate.Value != default ? $"{TimeHelper.FormatNonTodaysDate(enrouteDate.Value)} –{Environment.NewLine}" : string.Empty) +
                                    (enrouteDate.Value == default && clearDate.Value.Date == DateTime.Today ? TimeHelper.FormatTodaysTime(clearDate.Value) :
                                        TimeHelper.FormatNonTodaysDate(clearDate.Value));
                clearText = arrivedAndLeft;
            }
            else
            {
                clearText = assignedTitle;
            }

            return GetValueBasedOnEmployeeStatus(job.EmployeeStatus, assignedTitle, enrouteText, onsiteText, clearText, assignedTitle, "Open");
        }

        /// <summary>
        /// Gives the data call a fallback date from the job field that matches statusName;
        /// unmatched names or null fields pass default(DateTime). The result is shifted by the
        /// site's UTC offset in minutes.
        /// </summary>
        public static async Task<DateTime?> GetSiteTimeStatusChangeDateAsync(this TechJobModel job, string statusName)
            => job == null ? (DateTime?)null : DateTimeHelper.GetWithOffset((await App.DataClient.GetStatusLastDateAsync(job.EmpNo, job.JobNo, statusName, job.seqNo,
            GetValueBasedOnEmployeeStatus<DateTime>(statusName, job.assign_date, job.enroute_date, job.onsite_date, job.clear_date, null)).ConfigureAwait(false)),
            job.SiteTimeUtcOffsetTotalMinutes, false);

        /// <summary>
        /// A null date returns the supplied fallback text. Otherwise the text is time-only for
        /// today or date plus time, joined by a space or newline like the scheduled title.
        /// </summary>
        private static string GetEmployeeStatusDateTimeInfo(DateTime? dt, string @default)
        {
            if (dt == null)
                return @default;

            var text = TimeHelper.ConvertDate(dt.Value, out var isDateToday);
            return string.Format(Texts.TechJobStatusUpdatedAt, isDateToday ? " " : Environment.NewLine, text);
        }

        /// <summary>
        /// Recalled maps to the assigned image, while Open and unknown statuses map to "open".
        /// </summary>
        public static string GetEmpStatusImage(TechJobModel job)
            => GetValueBasedOnEmployeeStatus(job.EmployeeStatus, "assigned", "enroute", "onsite", "cleared", "assigned", "open");

        public static string GetEmpStatusImage(string status)
            => GetValueBasedOnEmployeeStatus(status, "assigned", "enroute", "onsite", "cleared", "assigned", "open");

        /// <summary>
        /// Checks only enroute_date against today's date; a job with no en-route date gives false.
        /// </summary>
        public static bool IsAnyActionDateToday(this TechJobModel el)
        {
            DateTime? dt = el.enroute_date?.Date;
            DateTime today = DateTime.Today;

            if (dt == null) return false;
            return dt == today;
        }

        /// <summary>
        /// Picks the most advanced recorded stage: clear, then on-site, then en-route, and
        /// otherwise the assignment date.
        /// </summary>
        public static DateTime GetActivityTime(this TechJobModel el)
        {
            return (el.clear_date != null) ? el.clear_date.Value :
                   (el.onsite_date != null) ? el.onsite_date.Value :
                   (el.enroute_date != null) ? el.enroute_date.Value : el.assign_date;
        }

        /// <summary>
        /// Billing needs both the client-wide option and the job's price visibility.
        /// </summary>
        public static bool GetIsBillingAllowedForTechJob(this TechJobModel techJob)
            => Configuration.ClientOptions.AllowBillingItems && techJob.PriceIsVisible;
    }
}
