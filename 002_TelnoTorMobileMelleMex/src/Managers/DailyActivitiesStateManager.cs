/*
 * Decides whether the technician is on the clock. Assigned jobs and time-card activities are first
 * pulled from the services and saved to the local database. Today's home arrivals, appointments
 * and active jobs are then cached in fields that the private checks read. The answer is true only
 * when some activity exists and none of the end-of-day signals is present. Sync failures are
 * reported and swallowed, so the checks may run against earlier cached values, or nulls on the
 * first call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;
using BusinessObjects = TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class DailyActivitiesStateManager : IDailyActivitiesStateManager
    {
        /// <summary>
        /// Entries of this type do not count as activity by themselves. A completed one still ends
        /// the working state.
        /// </summary>
        private const string OnCallDriveTimeType = "On Call Drive Time";

        private readonly ITimeCardServiceClient _timeCardService;
        private readonly IJobServiceClient _jobServiceClient;

        private IEnumerable<BusinessObjects.HomeArrivalTime> _homeArrivalTimes;
        private IEnumerable<BusinessObjects.TimeOffAppointment> _nonProdDailyActivities;
        private IEnumerable<TechJobModel> _prodDailyActivities;

        /// <summary>
        /// The client is read from App.DataClient on every access rather than being held.
        /// </summary>
        private SQLiteClient _db => App.DataClient;

        public DailyActivitiesStateManager()
        {
            _timeCardService = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
            _jobServiceClient = DependencyResolutionManager.Resolve<IJobServiceClient>();
        }

        public async Task<bool> IsOnTheClockAsync()
        {
            await SyncDataAsync().ConfigureAwait(false);
            
            // If the fields are null after a failed first sync, CheckAnyActivities is false, so
            // the result is false.
            return CheckAnyActivities()
                   && !CheckAmHomeArrivalTime()
                   && !CheckPmHomeArrivalTime()
                   && !CheckOnCallDriveTime();
        }

        public async Task LoadRemoteDailyActivitiesAsync()
        {
            // Remote activities are saved for the window from today to tomorrow.
            var fromDate = DateTime.Today;

            var result = await _timeCardService.GetTimeCardDailyActivities().ConfigureAwait(false);

            // A null or empty result skips the save, so the stored rows are left as they were.
            if (result != null && result.Any())
            {
                await _db.SaveAll(result, 
                    empNo: App.empNo, 
                    fromDate: fromDate, 
                    toDate: fromDate.AddDays(1));
            }
        }

        private async Task SyncDataAsync()
        {
            try
            {
                // Jobs are fetched from the configured en-route/on-site period up to today,
                // without inventory calculation.
                var jobResult = await _jobServiceClient
                    .GetAssignedJobsByDateRange(
                        fromDate: Configuration.OnSiteEnrouteJobsPeriod, 
                        toDate: DateTime.Today, 
                        calculateInventory: false)
                    .ConfigureAwait(false);

                if (jobResult != null && jobResult.Any())
                {
                    // Both date bounds are DateTime.Now.
                    await _db
                        .SaveAll(data: jobResult, fromDate: DateTime.Now, toDate: DateTime.Now, empNo: App.empNo)
                        .ConfigureAwait(false);
                }

                await LoadRemoteDailyActivitiesAsync().ConfigureAwait(false);

                // The three loads start before any await, so they run concurrently and are joined
                // by WhenAll.
                var homeArrivalTimes = _timeCardService.GetHomeArrivalTimes(DateTime.Today, false);
                var nonProdDailyActivities = _db.GetTodayCompletedOrStartedAppointmentsAsync(App.empNo);
                var prodDailyActivities = _db.GetActiveJobsAsync(App.empNo);

                await Task.WhenAll(homeArrivalTimes, nonProdDailyActivities, prodDailyActivities);

                // Only arrivals dated today are kept. A null service result leaves the field null.
                _homeArrivalTimes = (await homeArrivalTimes)?.Where(x => x.ArrivalTime.Date == DateTime.Today);
                _nonProdDailyActivities = await nonProdDailyActivities;
                _prodDailyActivities = await prodDailyActivities;
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        /// <summary>
        /// An AM arrival counts only if it comes after the latest job, if any, and after the latest
        /// non-productive time. A completed entry uses its end and a started one its start; on-call
        /// drive entries are skipped.
        /// </summary>
        private bool CheckAmHomeArrivalTime()
        {
            // The invariant "tt" format yields the AM/PM designator. The latest AM arrival is
            // taken.
            var amArrivalTime = _homeArrivalTimes?.OrderBy(x => x.ArrivalTime).LastOrDefault(x =>
                x.ArrivalTime.ToString("tt", CultureInfo.InvariantCulture) == "AM");

            if (amArrivalTime != null)
            {
                var lastJobTime = _prodDailyActivities
                    ?.OrderBy(x => x.GetActivityTime())
                    .LastOrDefault();

                // The ordering key matches soFarLastTime: a completed entry sorts by its end and a
                // started one by its start. The last entry that is not on-call drive is kept.
                var lastNonProdTime = _nonProdDailyActivities?.OrderBy(x => 
                        x.TimeOffState == (int)BusinessObjects.Enums.ETimeOffAppointmentState.Completed ? x.TimeOffEnd : x.TimeOffStart)
                    .LastOrDefault(x => x.TimeOffType != OnCallDriveTimeType);
                
                // The Today fallback only applies when there is no non-productive entry, and that
                // case bypasses the comparison. For example, a completed 07:00–07:30 entry gives
                // 07:30, so a 07:45 arrival passes.
                var soFarLastTime =
                    lastNonProdTime?.TimeOffState == (int)BusinessObjects.Enums.ETimeOffAppointmentState.Completed 
                        ? lastNonProdTime.TimeOffEnd : lastNonProdTime?.TimeOffStart ?? DateTime.Today;

                // The arrival must be after the last job when a job exists, and after the last
                // non-productive entry when one exists.
                if ((lastJobTime == null || amArrivalTime.ArrivalTime > lastJobTime.GetActivityTime())
                    && (lastNonProdTime == null 
                    || amArrivalTime.ArrivalTime.TimeOfDay > soFarLastTime.TimeOfDay))
                {
                    return true;
                }
            }

            return false;
        }

        private bool CheckAnyActivities()
        {
            // On-call drive entries alone do not make the day active.
            return _prodDailyActivities?.Any() == true 
                   || _nonProdDailyActivities?.Any(x => x.TimeOffType != OnCallDriveTimeType) == true;
        }

        private bool CheckPmHomeArrivalTime()
        {
            // Any PM arrival today ends the working state, regardless of job times.
            return _homeArrivalTimes?.Any(x =>
                       x.ArrivalTime.ToString("tt", CultureInfo.InvariantCulture) == "PM") == true;
        }

        private bool CheckOnCallDriveTime()
        {
            // Only a completed on-call drive entry counts. One that has only started does not.
            return _nonProdDailyActivities?.Any(x =>
                       (x.TimeOffType == OnCallDriveTimeType) 
                            && (x.TimeOffState == (int)BusinessObjects.Enums.ETimeOffAppointmentState.Completed)) 
                   == true;
        }
    }
}
