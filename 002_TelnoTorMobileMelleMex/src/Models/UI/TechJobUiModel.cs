/*
 * A technician job row read from the TechJobModel table. Every added display member is marked
 * Ignore, so none of them becomes a column. It joins site, customer and job-type fields into
 * labels, shifts stored dates into site time with SiteTimeUtcOffsetTotalMinutes, and derives
 * status flags from the client options. The time-since-status text is cached: the getter returns
 * the cache and starts an async refresh. That refresh updates the cache on the main thread and
 * raises PropertyChanged only when the text changes.
 */
using Xamarin.Forms;
using SQLite;

using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Resources;
using System;
using System.Threading.Tasks;
using PropertyChanged;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using System.ComponentModel;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    [Table("TechJobModel")]
    public class TechJobUiModel : TechJobModel, ITechJob, INotifyPropertyChanged
    {
        [Ignore]
        public Color UiStatusColor => TechJobHelper.GetUiColor(EmployeeStatus);

        /// <summary>
        /// The ADT logo is used only when the job is both ReadOnly and an ADT job.
        /// </summary>
        [Ignore]
        public string UiEmpStatusImage => !ReadOnly || !IsAdtJob
            ? TechJobHelper.GetEmpStatusImage(this)
            : "adt_logo";

        [Ignore]
        public string SiteNameAndNo => PropertyHelper.AggregateValues(Sitename, SiteNo <= 0 ? (int?)null : SiteNo, ", ");

        [Ignore]
        public string SiteFullAddress => PropertyHelper.AggregateStrings(SiteAddress, siteCity, siteState, siteZip);

        /// <summary>
        /// Example: descr " Repair " and type "R1" give "Repair (R1)"; only type gives "R1";
        /// neither gives an empty string.
        /// </summary>
        [Ignore]
        public string JobTypeInfo =>
            !string.IsNullOrWhiteSpace(jobTypeDescr)
            ? !string.IsNullOrWhiteSpace(jobType)
                ? jobTypeDescr.Trim() + " (" + jobType.Trim() + ")"
                : jobTypeDescr.Trim()
            : !string.IsNullOrWhiteSpace(jobType)
                ? jobType.Trim()
                : string.Empty;

        private string _timeGoneFromLastStatusChange;

        [Ignore]
        public string TimeGoneFromLastStatusChange
        {
            get
            {
                // With the option off, an empty string is returned and no refresh is started.
                if (!Configuration.ClientOptions.IsShowingTimeSinceStatusChangeLabel)
                    return string.Empty;

                // Fire-and-forget, so this read returns the previous text, null at first. A change
                // re-raises the property and the binding reads it again; this stops once the text
                // stops changing.
                UpdateTimeGoneFromLastStatusChange();
                return _timeGoneFromLastStatusChange;
            }
        }

        /// <summary>
        /// Hides the inherited event; this refresh raises only this one.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        private async void UpdateTimeGoneFromLastStatusChange()
        {
            try
            {
                // When no last status date is returned, a date is chosen from the job's own dates
                // by employee status. ConfigureAwait(false) lets the rest run off the UI thread.
                var en = await App.DataClient.GetStatusLastDateAsync(EmpNo, JobNo, EmployeeStatus, seqNo)
                             .ConfigureAwait(false)
                         ?? TechJobHelper.GetValueBasedOnEmployeeStatus(EmployeeStatus, ScheduledDateOrder, enroute_date,
                             onsite_date, clear_date, null);

                var enTime = en.GetWithOffset(SiteTimeUtcOffsetTotalMinutes, false);
                // Both times use the same site offset, so the elapsed text is measured in site
                // time.
                var now = DateTime.Now.GetWithOffset(SiteTimeUtcOffsetTotalMinutes, false);

                var result = TimeHelper.GetSinceDateTimeToWords(enTime, now);

                // An empty elapsed text on the same day is shown as the "recently" text.
                if (string.IsNullOrEmpty(result) && (enTime.Date == now.Date || enTime.Date == DateTime.Today))
                    result = Texts.TimeHelperRecently;

                if (result != _timeGoneFromLastStatusChange)
                {
                    // The cache is written and the event raised on the main thread, because the
                    // continuation may not be there.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            _timeGoneFromLastStatusChange = result;
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TimeGoneFromLastStatusChange)));
                        }
                        catch (Exception exc)
                        {
                            ReportService.Report(exc);
                        }
                    });
                }
            }
            catch (Exception exc)
            {
                // Caught here because an exception escaping an async void method is rethrown on
                // the synchronization context and can end the app.
                ReportService.Report(exc);
            }
        }

        [Ignore]
        public string SiteStateAndZip => PropertyHelper.AggregateStrings(siteState, siteZip);

        [Ignore]
        public string CustomerNameAndNo => PropertyHelper.AggregateValues(CustomerName, custNo);

        /// <summary>
        /// Held only in memory and filled by callers.
        /// </summary>
        [Ignore]
        public TimeSpan? TotalJobHours { get; set; }

        [Ignore]
        public bool MaybeMissingInventoryVisible => !IsMissingInventory && MaybeMissingInventory;

        /// <summary>
        /// The visit was cleared without clearing the job, and it is not waiting for parts.
        /// </summary>
        [Ignore]
        public bool IsIncomplete => Configuration.ClientOptions.AllowIncompletePartsPendingStatuses
                                    && EmployeeStatus == "Cleared" && JobStatus != "Cleared" && !IsPartsPending;

        /// <summary>
        /// Clearing with parts pending puts the job on the parts-pending job level.
        /// </summary>
        [Ignore]
        public bool IsPartsPending => Configuration.ClientOptions.AllowIncompletePartsPendingStatuses
                                      && joblevel_no == Configuration.ClientOptions.PartsPendingJobLevelNo;

        [Ignore]
        public bool IsReadOnlyJob => IsAdtJob;

        /// <summary>
        /// ADT jobs are read-only and therefore never reported as locked.
        /// </summary>
        [Ignore]
        public bool IsLockedJob => !IsReadOnlyJob && Locked;

        /// <summary>
        /// Each stored date is shifted by the site's UTC offset in minutes for display.
        /// </summary>
        public DateTime? AssignedDateSiteTime => assign_date.GetWithOffset(SiteTimeUtcOffsetTotalMinutes, false);
        public DateTime? EnRouteDateSiteTime => enroute_date.GetWithOffset(SiteTimeUtcOffsetTotalMinutes, false);
        public DateTime? OnSiteDateSiteTime => onsite_date.GetWithOffset(SiteTimeUtcOffsetTotalMinutes, false);
        public DateTime? ClearDateSiteTime => clear_date.GetWithOffset(SiteTimeUtcOffsetTotalMinutes, false);
    }
}
