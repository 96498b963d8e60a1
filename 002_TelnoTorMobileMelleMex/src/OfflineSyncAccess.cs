/*
 * Runs the app's offline synchronization steps as independent static tasks that share
 * App.DataClient, App.empNo and App.isOnline. Outbound methods push queued local entities,
 * appointments, site notes and Coc forms to the server. Inbound methods pull assigned jobs, job
 * parts, system configurations, inventory and unread messages into the local store. Two checks
 * raise device notifications and popups for overdue time-off and long on-site stays. Job parts and
 * system configurations are chosen from jobs already stored locally, so they only cover jobs saved
 * before they run. Most methods catch and report their own exceptions, but the three resend
 * methods let them reach the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helper.BackgroundSync;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;
using TelnoTor.Mobile.MelleMex.Services.JobParts;
using TechPortal.Common.Helpers;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex
{
    public static class OfflineSyncAccess
    {
        /// <summary>
        /// Set while an overdue time-off dialog is pending and cleared once it is dismissed, so
        /// repeated CheckPastDueLunch calls do not stack alerts for the same appointment.
        /// </summary>
        private static bool _isAlertDisplaying;
        /// <summary>
        /// Passed as the period argument to GetAssignedJobsOfflineSync.
        /// </summary>
        private const int AssignedJobsOfflineSyncPeriod = 7;

        /// <summary>
        /// Posts each pending local entity for the current employee, one at a time and in the order
        /// the store returns them; any exception ends the whole pass and is reported.
        /// </summary>
        public static async Task SendAllLocalChanges()
        {
            try
            {
                var pdsClient = DependencyResolutionManager.Resolve <IPostDataServiceClient>();

                var entityItems = await App.DataClient.GetPendingEntityIds(App.empNo);

                foreach (var entityItem in entityItems)
                {
                    // Each entity is re-read by id, so its status reflects any change made after
                    // the pending list was built.
                    var item = await App.DataClient.FirstOrDefault(entityItem.Id);
                    // An already synchronized entity in the pending list is reported as an anomaly
                    // and not posted again.
                    if (item.EntityStatus.IsSynchronized())
                    {
                        CrossPlatformServices.ReportService.Report(new Exception($"entity was skipped! empNo: {item.EmpNo}, obj: {item.JsonString}"));
                        continue;
                    }

                    // Connectivity is re-checked before every post; going offline leaves the
                    // remaining entities pending for a later pass.
                    if (!IsConnected)
                        break;

                    if (item.EntityType == "StatusMessageLocal")
                    {
                        await pdsClient.PostObjectTask(item, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, true);
                    }
                    else
                    {
                        await pdsClient.PostObjectTask(item, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, true);
                    }
                }
            }
            catch (Exception e)
            {
                CrossPlatformServices.ReportService.Report(e);
            }
        }

        /// <summary>
        /// Resends the current employee's unsent appointments one by one; there is no catch here,
        /// so the first failure stops the loop and propagates to the caller.
        /// </summary>
        public static async Task SyncAppointments()
        {
            var timeRecordManager = DependencyResolutionManager.Resolve<ITimeRecordManager>();
            var unSentItems = await App.DataClient.GetUnSentAppointments(App.empNo).ConfigureAwait(false);
            foreach (var item in unSentItems)
            {
                await timeRecordManager.ResendFailedAppointment(item).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Resends all unsent site notes without filtering by employee; a failure stops the loop
        /// and propagates.
        /// </summary>
        public static async Task SyncSiteNotes()
        {
            var siteNotesManager = DependencyResolutionManager.Resolve<ISiteNotesManager>();
            var unSent = await App.DataClient.GetNotSentSiteNotes().ConfigureAwait(false);
            foreach (var item in unSent)
            {
                await siteNotesManager.ResendSiteNotes(item).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Resends unsent Coc form records through the Coc manager; a failure propagates to the
        /// caller.
        /// </summary>
        public static async Task SyncCocForms()
        {
            var cocManager = DependencyResolutionManager.Resolve<ICocManager>();
            var unSent = await App.DataClient.GetNotSentItemsAsync<CocFormSqlModel>();
            foreach (var item in unSent)
            {
                await cocManager.ResendCocAsync(item).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Downloads assigned jobs and stores them locally grouped by calendar day of assignment.
        /// </summary>
        public static async Task SynchTechJobs()
        {
            try
            {
                var client = DependencyResolutionManager.Resolve<IJobServiceClient>();
                var myJobs = await client.GetAssignedJobsOfflineSync(AssignedJobsOfflineSyncPeriod);

                foreach (var techJobModel in myJobs)
                {
                    // A job with no real assignment date, either the .NET or the SQL minimum
                    // value, takes its parsed ScheduledDate, or the current time if that does not
                    // parse, so it still lands in a day group.
                    if (techJobModel.assign_date == DateTime.MinValue ||
                        techJobModel.assign_date == TelnoTor.Mobile.BusinessObjects.SqlDateTime.MinValue)
                    {
                        techJobModel.assign_date = DateTime.TryParse(techJobModel.ScheduledDate, out var scheduledDateTime)
                            ? scheduledDateTime
                            : DateTime.Now;
                    }
                }

                // Two jobs assigned the same day at different times and one assigned the next day
                // give two distinct dates, hence two SaveAll calls.
                var jobDates = myJobs.Select(j => j.assign_date.Date).Distinct();

                foreach (var jobsDate in jobDates)
                {
                    var jobsPerDate = myJobs.Where(j => j.assign_date.Date == jobsDate).AsEnumerable();
                    // The same date is passed as both range bounds, giving the save a one-day
                    // window per group.
                    await App.DataClient.SaveAll(jobsPerDate, jobsDate, jobsDate, App.empNo);
                }
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
        }

        /// <summary>
        /// Alerts when the employee's first active time-off appointment has run past its allowance:
        /// 30 minutes for Lunch, 60 for any other type.
        /// </summary>
        public static async Task CheckPastDueLunch()
        {
            try
            {
                var activeAppointments = await App.DataClient.GetActiveAppointments(App.empNo).ConfigureAwait(false);
                if (activeAppointments.Any())
                {
                    var timeOff = activeAppointments.First();
                    // Lunch started 40 minutes ago is earlier than now minus 30, so it alerts;
                    // another type started 40 minutes ago is not earlier than now minus 60, so it
                    // does not.
                    var currentTimeWithOffset = timeOff.TimeOffType == "Lunch"
                        ? DateTime.Now.AddMinutes(-30)
                        : DateTime.Now.AddMinutes(-60);

                    if (timeOff.TimeOffStart < currentTimeWithOffset && !_isAlertDisplaying)
                    {
                        _isAlertDisplaying = true;
                        var notifyText = MakeNotifyText(timeOff.TimeOffType, timeOff.TimeOffStart.ToString("MMM dd, yyyy, HH:mm tt"));
                        var notifyService = DependencyService.Get<IDeviceNotification>();
                        notifyService.SendNotification(notifyText);
                        // The dialog must be shown on the UI thread; the flag is cleared only
                        // after it is dismissed, which blocks new alerts until then.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await CrossPlatformServices.PopupService.ShowDialog(
                                NotificationMessages.DefaultPopupTitle,
                                notifyText,
                                Texts.ButtonOK);
                            _isAlertDisplaying = false;
                        });
                    }
                }
            }
            catch (Exception e)
            {
                CrossPlatformServices.ReportService.Report(e);
            }
        }

        private static string MakeNotifyText(string reason, string time)
        {
            return $"You are still clocked out for {reason}. You may need to punch back in. Punchout time: {time}";
        }

        /// <summary>
        /// Warns when the current on-site job has lasted longer than the configured limit; the
        /// local function keeps all errors inside its own catch.
        /// </summary>
        public static async Task CheckOnSiteExcess()
        {
            async Task SafeCheckOnSiteExcess()
            {
                try
                {
                    var result = await App.DataClient.GetJobsOnSiteEnroute("On-site", string.Empty, App.empNo).ConfigureAwait(false);
                    var onSiteJob = result.FirstOrDefault();
                    // No on-site job makes onsite_date null as well, so both that case and install
                    // jobs return without a check.
                    if ((onSiteJob?.IsInstall ?? false) || onSiteJob?.onsite_date is null)
                    {
                        return;
                    }

                    var onsiteDate = await onSiteJob.GetSiteTimeStatusChangeDateAsync("On-site").ConfigureAwait(false);
                    // Current time is moved into the job site's UTC offset so it compares with the
                    // site-local on-site timestamp.
                    var siteTime = DateTimeHelper.GetWithOffset(DateTime.Now, onSiteJob.SiteTimeUtcOffsetTotalMinutes);
                    var onSiteExcessTime = siteTime - onsiteDate;
                    // A null difference fails this comparison. With a limit of 120 and an elapsed
                    // 135.4 minutes, the alert reports 135.
                    if (onSiteExcessTime?.TotalMinutes > Configuration.ClientOptions.OnSiteExcessiveTimeMinutes)
                    {
                        var message = $"{Texts.OnsiteExcessiveTimeTitle}{onSiteJob.JobNo}" + Environment.NewLine +
                            string.Format(Texts.OnSiteExcessiveTimeMessage, onSiteJob.JobNo, (int)onSiteExcessTime.Value.TotalMinutes);
                        DependencyService.Get<IDeviceNotification>().SendNotification(message);
                        DependencyService.Get<ABackgroundPopupService>().ShowAlert(message);
                    }
                }
                catch (Exception ex)
                {
                    ReportService.Report(ex);
                }
            }
            await SafeCheckOnSiteExcess().ConfigureAwait(false);
        }
        /// <summary>
        /// Reads locally stored jobs for the current employee from five days before today up to
        /// today; it feeds both part and configuration syncs.
        /// </summary>
        private static async Task<System.Collections.Generic.List<TelnoTor.Mobile.MelleMex.Models.TechJobModel>> GetJobsForSync()
        {
            var todayMinus5 = DateTime.Today.AddDays(-5);
            var today = DateTime.Today;
            return await App.DataClient.GetJobsByDatesRangeAsync(todayMinus5, today, App.empNo).ConfigureAwait(false);
        }
        /// <summary>
        /// Gathers system numbers from recent jobs and from their stored parts, removes duplicates
        /// and fetches and upserts their configurations.
        /// </summary>
        public static async Task SyncSystemConfigurations()
        {
            try
            {
                var jobs = await GetJobsForSync().ConfigureAwait(false);
                var sysNos = jobs
                    .Where(x => x.systemNo.HasValue)
                    .Select(x => x.systemNo.Value).ToList();

                var jobsNos = jobs.Select(x => x.JobNo);
                var jobParts = await App.DataClient.Get<TelnoTor.Mobile.MelleMex.Models.JobPartModel>(x => jobsNos.Contains(x.job_no)).ConfigureAwait(false);
                sysNos.AddRange(jobParts
                    .Where(x => x.systemNo.HasValue)
                    .Select(x => x.systemNo.Value));

                // Jobs with systems 10 and 12 and parts with 12 and 15 give the request list 10,
                // 12, 15.
                sysNos = sysNos.Distinct().ToList();

                // The server is not called when no system numbers were found.
                if (sysNos.Any())
                {
                    var client = DependencyResolutionManager.Resolve<IJobPartsServiceClient>();
                    var systemConfigurations = await client.GetSystemConfigurations(sysNos.ToArray()).ConfigureAwait(false);
                    foreach (var config in systemConfigurations)
                    {
                        // Upsert keyed on system number plus configuration sequence number, so
                        // re-running the sync replaces rather than duplicates rows.
                        await App.DataClient.Save(config, x => x.SystemNo == config.SystemNo && x.SyscfgSeqno == config.SyscfgSeqno).ConfigureAwait(false);
                    }
                }
            }
            catch (System.Exception e)
            {
                CrossPlatformServices.ReportService.Report(e);
            }
        }

        public static async Task SyncJobParts()
        {
            try
            {
                var jobs = await GetJobsForSync().ConfigureAwait(false);
                var jobNos = jobs.Select(x => x.JobNo).ToArray();
                if (jobNos.Any())
                {
                    var client = DependencyResolutionManager.Resolve<IJobPartsServiceClient>();
                    var parts = await client.GetJobPartsByJobNos(jobNos).ConfigureAwait(false);
                    foreach(var part in parts)
                    {
                        // Upsert keyed on job number plus job line number, so a repeated sync
                        // overwrites existing part rows.
                        await App.DataClient.Save(part, x => x.job_no == part.job_no && x.jobline_no == part.jobline_no).ConfigureAwait(false);
                    }
                }
            }
            catch (System.Exception e)
            {
                CrossPlatformServices.ReportService.Report(e);
            }
        }

        public static async Task SyncInventory()
        {
            try
            {
                // Inventory is synced only when the client options allow it; otherwise this does
                // nothing.
                if (Configuration.ClientOptions.AllowInventory)
                {
                    await InventoryHelper.SyncInventoryAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                CrossPlatformServices.ReportService.Report(e);
            }
        }

        /// <summary>
        /// Shows each unread message as a device notification with plain text and as an HTML popup,
        /// then stores it with receipt time and employee.
        /// </summary>
        public static async Task GetMessages()
        {
            try
            {
                var client = DependencyResolutionManager.Resolve<ITechMessagesServiceClient>();
                var messages = await client.GetUnreadTechMessages().ConfigureAwait(false);
                foreach (var message in messages)
                {
                    var notificationService = DependencyService.Get<IDeviceNotification>();
                    notificationService.SendNotification(message
                        .ContentText?
                        .ExtractBodyFromHtml()?
                        .StripHtmlTags());

                    // Awaiting the popup shows messages one after another, and a message is saved
                    // only after its popup returns; an exception skips the rest of the batch.
                    await PopupService.ShowPopupWithHtmlAsync(
                        title: message.ContentTitle,
                        html: message.ContentText,
                        heightPercent: message.PopupHeightPercent,
                        submitButton: Texts.ButtonOK);

                    message.DateReceived = DateTime.Now;
                    message.EmpNo = App.empNo;
                    await App.DataClient.Save(message);
                }
            }
            catch (Exception e)
            {
                CrossPlatformServices.ReportService.Report(e);
            }
        }

        /// <summary>
        /// Read at each access, so loops that check it see connectivity changes as they happen.
        /// </summary>
        public static bool IsConnected => App.isOnline;

        /// <summary>
        /// Delegates the item sync to BackgroundItemsSyncer with no handling of its own.
        /// </summary>
        public static Task SyncItems()=>
            BackgroundItemsSyncer.SyncItems();
    }
}
