/*
 * Backs a daily time-card screen that shows productive jobs and non-productive time-off
 * appointments on two tabs. GetLocalData reads the employee's active jobs and today's completed or
 * started appointments from storage, maps and sorts them, then assigns both lists and recomputes
 * hour totals on the main thread. Setting either list also raises change notifications for the
 * properties derived from it, such as the count captions and the sync-progress flag. The
 * constructor creates the two managers first and only then calls GetSyncedData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PortableMobileBusinessObjects;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    class DailyActivitiesViewModel : BaseViewModel
    {
        readonly DailyActivitiesManager _dailyActivitiesManager;
        readonly DailyActivitiesStateManager _dailyActivitiesStateManager;

        List<TechJobUiModel> _prdoActivities;
        List<TimeOffAppointmentUiModel> _nonProdActivities;

        int _selectedTabIndex;
        string _totalProdHours;
        string _totalNonProdHours;

        public DailyActivitiesViewModel() : base(null)
        {
            _dailyActivitiesManager = new DailyActivitiesManager();
            _dailyActivitiesStateManager = new DailyActivitiesStateManager();
            GetSyncedData();
        }

        /// <summary>
        /// True only when the non-prod list exists and holds at least one record; a null or empty
        /// list gives false.
        /// </summary>
        protected override bool ShouldStartSyncProgress
        {
            get
            {
                var timeOffAppointment = NonProdActivities;
                if (timeOffAppointment == null) return false;
                return timeOffAppointment.Any();
            }
        }

        public List<TechJobUiModel> ProdActivities
        {
            get { return _prdoActivities; }
            set
            {
                // Equals on lists compares references, so any newly built list, even one with the
                // same contents, raises the notifications.
                if (Equals(ProdActivities, value)) return;
                _prdoActivities = value;
                // ProdDesctiptions is computed from this list, so bindings to it must be told to
                // refresh too.
                NotifyPropertyChanged(nameof(ProdDesctiptions));
                NotifyPropertyChanged(nameof(ProdActivities));
            }
        }

        public List<TimeOffAppointmentUiModel> NonProdActivities
        {
            get { return _nonProdActivities; }
            set
            {
                if (Equals(NonProdActivities, value)) return;
                _nonProdActivities = value;
                // ShouldStartSyncProgress and NonProdDesctiptions both read this list, so each is
                // re-announced on every replacement.
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(NonProdDesctiptions));
                NotifyPropertyChanged(nameof(NonProdActivities));
            }
        }

        /// <summary>
        /// Tab index 0 is the productive-jobs tab; any other index hides it.
        /// </summary>
        public bool IsProdActivitiesVisible => SelectedTabIndex == 0;

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                if (_selectedTabIndex == value) return;
                _selectedTabIndex = value;
                NotifyPropertyChanged(nameof(IsProdActivitiesVisible));
                NotifyPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        public string CurrentDate => TimeHelper.FormatDateValue(DateTime.Now);

        public string TotalProdHours
        {
            get { return _totalProdHours; }
            set
            {
                // Ordinal comparison skips the notification when the formatted text is unchanged.
                if (string.Equals(_totalProdHours, value, StringComparison.Ordinal)) return;
                _totalProdHours = value;
                NotifyPropertyChanged(nameof(TotalProdHours));
            }
        }

        public string TotalNonProdHours
        {
            get { return _totalNonProdHours; }
            set
            {
                if (string.Equals(_totalNonProdHours, value, StringComparison.Ordinal)) return;
                _totalNonProdHours = value;
                NotifyPropertyChanged(nameof(TotalNonProdHours));
            }
        }

        /// <summary>
        /// With 1 job this gives "prod hours(1 Job)"; with a null list the count prints empty and
        /// null == 1 is false, giving "prod hours( Jobs)".
        /// </summary>
        public string ProdDesctiptions => $"prod hours({ProdActivities?.Count} {(ProdActivities?.Count == 1 ? "Job" : "Jobs")})";

        public string NonProdDesctiptions => $"non prod hours({NonProdActivities?.Count} {(NonProdActivities?.Count == 1 ? "record" : "records")})";

        protected override Task GetRemoteData(params object[] arg)
        {
            return _dailyActivitiesStateManager.LoadRemoteDailyActivitiesAsync();
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            var jobs = await StorageClient.GetActiveJobsAsync(empNo).ConfigureAwait(false);

            // Jobs are shown in order of enroute_date.
            var prdoActivities = AutoMapper.Map<List<TechJobUiModel>>(jobs)
                .OrderBy(x => x.enroute_date)
                .ToList();

            var timeOfAppointments =
                await StorageClient.GetTodayCompletedOrStartedAppointmentsAsync(empNo).ConfigureAwait(false);

            // Appointments are shown in order of TimeOffStart.
            var nonProdActivities = AutoMapper.Map<List<TimeOffAppointmentUiModel>>(timeOfAppointments)
                .OrderBy(x => x.TimeOffStart)
                .ToList();

            // Property setters raise UI notifications, so the assignments run on the main thread.
            InvokeOnMainThread(() =>
            {
                ProdActivities = prdoActivities;
                NonProdActivities = nonProdActivities;

                // Both lists are assigned before the totals are computed, because the calculations
                // read them through the properties.
                CalculateNonPropHours();
                CalculateProdHours();
            });
        }

        void CalculateNonPropHours()
        {
            TotalNonProdHours = _dailyActivitiesManager.GetNonPropTotalHours(NonProdActivities);
        }

        void CalculateProdHours()
        {
            // The productive total is computed from both lists, not from ProdActivities alone.
            TotalProdHours = _dailyActivitiesManager.GetProdTotalHours(ProdActivities, NonProdActivities);
        }
    }
}
