/*
 * Builds and refreshes a technician's list of jobs and time-off appointments for the Today, Past
 * or Future tab. LoadDataAsync sets Filter, turns it into a date range and replaces _cts,
 * cancelling any earlier load. It then calls GetSyncedDataAsync, which feeds the overrides
 * GetLocalData and GetRemoteData an args array of from date, to date and token. The local path
 * merges jobs and appointments from storage in GetLocalJobsAndAppointments, and the search and
 * clear commands reuse that same merge. The remote path fetches jobs from the service and saves
 * them, syncs the active job and appointments, then loads COC forms, system approvals and COC
 * documents in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TechPortal.Common.Models;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TimeOffState = TelnoTor.Mobile.BusinessObjects.Enums.ETimeOffAppointmentState;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Inventory;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class TechJobsViewModel : JobStateBaseViewModel
    {
        private readonly ITimeRecordManager _timeRecordManager;
        private readonly ISystemApprovalManager _systemApprovalManager;
        private readonly ICocManager _cocManager;

        /// <summary>
        /// Reset to 0 by LoadDataAsync and incremented on each GetLocalData call. Inventory is only
        /// calculated once it exceeds 1, which is the second local load after a reset.
        /// </summary>
        private int _loadDataCounter;

        private ITechJob _selectedJob;

        private List<ITechJob> _jobs;
        private bool _isSearching;

        private ICommand _showJobCommand;
        private ICommand _refreshCommand;
        private ICommand _searchCommand;
        private ICommand _clearSearchQueryCommand;
        private ICommand _callAppointmentSchedulerCommand;
        private ICommand _startStopAppointmentCommand;
        private ICommand _inventoryCommand;

        /// <summary>
        /// Each load, search or clear swaps in a new source with Interlocked.Exchange and cancels
        /// the old one. An older in-flight load then stops at its next token check, and
        /// GetLocalData does not assign its result to Jobs.
        /// </summary>
        private CancellationTokenSource _cts = new CancellationTokenSource();
        private DateFilterType _filter = DateFilterType.Today;

        /// <summary>
        /// These action names are matched in GetOnClosePageAction to choose what runs when the
        /// appointment page closes.
        /// </summary>
        public const string AppointmentIn = "Appointment In";
        public const string AppointmentInPrevious = "Appointment In Previous";
        public const string AppointmentOut = "Appointment Out";

        #region Properties

        /// <summary>
        /// A null Tech counts as false, so appointments stay hidden until the tech is known.
        /// </summary>
        private bool IsShowingAppointmentsInJobList => Configuration.ClientOptions.IsAppointmentsEnabled && (Tech?.UseKronosCloud ?? false);

        public bool NoJobs => !(Jobs?.Any() ?? false);

        protected DateFilterType Filter
        {
            get => _filter;
            set
            {
                if (_filter == value)
                {
                    return;
                }

                _filter = value;
                NotifyPropertyChanged(nameof(SearchBarIsVisible));
                NotifyPropertyChanged(nameof(Filter));
            }
        }

        public List<ITechJob> Jobs
        {
            get => _jobs;
            set
            {
                // Equals compares list references, so assigning the same instance raises no
                // notifications. In-place changes need an explicit NotifyPropertyChanged, as in
                // the AppointmentInPrevious action.
                if (Equals(Jobs, value))
                {
                    return;
                }
                _jobs = value;
                NotifyPropertyChanged(nameof(NoJobs));
                NotifyPropertyChanged(nameof(SearchBarIsVisible));
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(Jobs));
            }
        }

        /// <summary>
        /// The bar shows only on the Today tab. It stays visible during a search even when nothing
        /// matched, so the query can still be cleared.
        /// </summary>
        public bool SearchBarIsVisible => Filter == DateFilterType.Today && (IsSearching || Jobs?.Any() == true);

        protected bool IsSearching
        {
            get => _isSearching;
            set
            {
                if(_isSearching == value)
                {
                    return;
                }
                _isSearching = value;
                NotifyPropertyChanged(nameof(SearchBarIsVisible));
                NotifyPropertyChanged(nameof(IsSearching));
            }
        }

        public ICommand ShowJobCommand
        {
            get => _showJobCommand;
            set
            {
                if (Equals(_showJobCommand, value))
                {
                    return;
                }
                _showJobCommand = value;
                NotifyPropertyChanged(nameof(ShowJobCommand));
            }
        }

        public override bool IsBusy => base.IsBusy;

        public ICommand RefreshCommand
        {
            get => _refreshCommand;
            private set
            {
                if (Equals(_refreshCommand, value))
                {
                    return;
                }
                _refreshCommand = value;
                NotifyPropertyChanged(nameof(RefreshCommand));
            }
        }

        /// <summary>
        /// The setter works as a tap handler. It navigates only for TechJobModel items, then resets
        /// the value to null so the same row can be tapped again. Appointments do nothing here.
        /// </summary>
        public ITechJob SelectedJob
        {
            get => _selectedJob;
            set
            {
                if (Equals(_selectedJob, value))
                {
                    return;
                }
                _selectedJob = value;
                NotifyPropertyChanged(nameof(SelectedJob));

                if (_selectedJob is TechJobModel job)
                {
                    ShowViewModel<TechJobViewModel>(_selectedJob);
                }

                _selectedJob = null;
                NotifyPropertyChanged(nameof(SelectedJob));
            }
        }

        #endregion

        public TechJobsViewModel()
        {
            RefreshCommand = GetThrottledCommand(Refresh);
            _timeRecordManager = DependencyResolutionManager.Resolve<ITimeRecordManager>();
            _systemApprovalManager = DependencyResolutionManager.Resolve<ISystemApprovalManager>();
            _cocManager = DependencyResolutionManager.Resolve<ICocManager>();

            // Started without awaiting, so the constructor returns before the JHA check finishes.
            CheckJhaFromPopUpAsync();
        }

        public ICommand SearchCommand => _searchCommand ??= GetThrottledCommand<string>(async (query) =>
        {
            // A blank query returns early and leaves the current list as it is; clearing goes
            // through ClearSearchQueryCommand.
            if (string.IsNullOrWhiteSpace(query))
            {
                return;
            }
            IsSearching = true;

            var rangeDate = GetDateRangeByFilter(Filter);
            Interlocked.Exchange(ref _cts, new CancellationTokenSource()).Cancel();
            var localData =
                await GetLocalJobsAndAppointments(rangeDate.Item1, rangeDate.Item2, _cts.Token).ConfigureAwait(false);

            // Only TechJobModel items whose job number contains the query as a substring are kept,
            // so appointments drop out. For example, query "12" matches job 4123. The list is
            // assigned on the main thread because ConfigureAwait(false) may resume elsewhere.
            InvokeOnMainThread(() => { Jobs = localData.Where(x => x is TechJobModel job && job.JobNo.ToString().Contains(query)).ToList(); });
        });

        /// <summary>
        /// Reloads the full local list for the current tab without any filtering. IsSearching is
        /// set to false after the assignment has been queued on the main thread.
        /// </summary>
        public ICommand ClearSearchQueryCommand => _clearSearchQueryCommand ??= GetThrottledCommand(async () =>
        {
            var rangeDate = GetDateRangeByFilter(Filter);
            Interlocked.Exchange(ref _cts, new CancellationTokenSource()).Cancel();
            var localData =
                await GetLocalJobsAndAppointments(rangeDate.Item1, rangeDate.Item2, _cts.Token).ConfigureAwait(false);

            InvokeOnMainThread(() => { Jobs = localData; });

            IsSearching = false;
        });

        public ICommand CallAppointmentSchedulerCommand => _callAppointmentSchedulerCommand ??= GetThrottledCommand(async (phoneNo) =>
        {
            // The command parameter is expected to be the phone number string; the cast throws for
            // any other type.
            await DialHelper.TryDial((string)phoneNo);
        });

        public ICommand StartStopAppointmentCommand => _startStopAppointmentCommand ??= GetThrottledCommand(async (appointment) =>
        {
            // The appointment and the current Filter are passed together as action arguments.
            await ActionSheetService.GoToAction(ActionTitleConsts.AppointmentInOut.Text, args: new [] { appointment, Filter });

        });
        public ICommand InventoryCommand => _inventoryCommand ??= GetThrottledCommand((arg) => ShowViewModelAsync<TruckItemsViewModel>(arg));

        protected override bool ShouldStartSyncProgress => Jobs?.Any() == true;

        protected async Task<List<ITechJob>> GetLocalJobsAndAppointments(DateTime start, DateTime end, CancellationToken token)
        {
            var jobs = new List<ITechJob>();
            TimeOffAppointmentUiModel activeAppointment = null;
            var techJobsModel = await StorageClient.GetJobsByDatesRangeAsync(start, end, empNo).ConfigureAwait(false);
            var techJobs = Mapper.Map<List<TechJobUiModel>>(techJobsModel);

            // On the Today tab, jobs assigned from SqlDateTime.MinValue up to start are added as
            // well, so older assigned jobs stay on the list.
            if (Filter == DateFilterType.Today)
            {
                var completedTechJobsModel =
                    await StorageClient.GetPastAssignedJobsAsync(SqlDateTime.MinValue, start, empNo).ConfigureAwait(false);
                techJobs.AddRange(Mapper.Map<List<TechJobUiModel>>(completedTechJobsModel));
            }

            techJobs.ForEach(x => jobs.Add(x));

            token.ThrowIfCancellationRequested();
            var onSiteJobsModels = await StorageClient.GetJobsOnSiteEnroute("On-site", "En-Route", empNo)
                .ConfigureAwait(false);
            // Only the first on-site or en-route job is considered.
            var onSite = onSiteJobsModels.FirstOrDefault();
            if (onSite != null)
            {
                // Other visits with the same job number are locked. With on-site job 500 at seqNo
                // 2, visits 500/1 and 500/2 are both loaded, and only 500/1 gets Locked.
                var jobsWithCurrentNumbers = techJobs.Where(j => j.JobNo == onSite.JobNo).ToList();
                if (jobsWithCurrentNumbers.Any())
                {
                    jobsWithCurrentNumbers.ForEach(model =>
                    {
                        if (onSite.seqNo != model.seqNo)
                        {
                            model.Locked = true;
                        }
                    });
                }
                var targetIsAlreadyFromTheList = jobsWithCurrentNumbers.Any(el => el.JobNo == onSite.JobNo && el.seqNo == onSite.seqNo);
                // When the active visit itself is not in the loaded range, it is added unlocked,
                // except on the Future tab.
                if (!targetIsAlreadyFromTheList  && Filter != DateFilterType.Future)
                {
                    onSite.Locked = false;
                    jobs.Add(Mapper.Map<TechJobUiModel>(onSite));
                }
            }

            token.ThrowIfCancellationRequested();

            if (IsShowingAppointmentsInJobList)
            {
                var daysCount = Configuration.ClientOptions.DaysThatAppointmentsShouldStayVisible;
                // On Today the window reaches back daysCount days: a value of 3 covers today minus
                // 3 through end. Other tabs use the tab's own start.
                var minDate = Filter == DateFilterType.Today ? DateTime.Today.AddDays(-daysCount) : start;
                var timeOffAppointmentsModel =
                    await StorageClient.GetTimeOffAppointmentsByDateRangeAsync(minDate, end, empNo).ConfigureAwait(false);
                var appointments =
                    Mapper.Map<List<TimeOffAppointmentUiModel>>(timeOffAppointmentsModel);

                var startedAppointmentModel = await _timeRecordManager.GetStartedAppointmentAsync()
                    .ConfigureAwait(false);
                activeAppointment = Mapper.Map<TimeOffAppointmentUiModel>(startedAppointmentModel);

                // Completed appointments and those not visible in the job list are left out, and so
                // is the started one on the Today tab, where it is pinned below.
                appointments.Where(x => x.IsVisibleInJobList && x.TimeOffState != (byte)TimeOffState.Completed
                                        && !(Filter == DateFilterType.Today && x.Id == activeAppointment?.Id))
                    .ToList()
                    .ForEach(x => jobs.Add(x));

                token.ThrowIfCancellationRequested();
            }

            // Items sort by Order, then by ScheduledDateOrder: descending on Today, ascending on
            // the other tabs.
            jobs = Filter == DateFilterType.Today
                ? jobs.OrderBy(x => x.Order).ThenByDescending(j => j.ScheduledDateOrder).ToList()
                : jobs.OrderBy(x => x.Order).ThenBy(j => j.ScheduledDateOrder).ToList();

            if (activeAppointment != null && activeAppointment.IsVisibleInJobList && Filter == DateFilterType.Today)
            {
                // The active appointment is pinned at index 0, or at index 1 when an on-site or
                // en-route job exists.
                jobs.Insert(onSite == null ? 0 : 1, activeAppointment);
            }

            // Hidden jobs are removed last, from the already sorted and pinned list.
            JobListHelper.RemoveHiddenJobs(jobs);
            return jobs;
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            // The args layout is fixed as from date, to date, then token; any other layout makes
            // these casts throw.
            var fromDate = (DateTime) arg[0];
            var toDate = (DateTime) arg[1];
            var token = (CancellationToken) arg[2];

            var localData = await GetLocalJobsAndAppointments(fromDate, toDate, token).ConfigureAwait(false);
            // A result from a load that has since been cancelled is discarded rather than shown.
            InvokeOnMainThread(() => { if (!token.IsCancellationRequested) Jobs = localData; });

            // Inventory is calculated in the background without awaiting. The token only stops the
            // task from starting if it is already cancelled; after that it is checked inside the
            // task.
            Task.Run(async () =>
            {
                _loadDataCounter++;
                // Needs inventory enabled, a range starting today or later, and at least the
                // second load since the reset.
                if (Configuration.ClientOptions.AllowInventory && fromDate.Date >= DateTime.Today && _loadDataCounter > 1)
                {
                    // Inventory is skipped for an empty list, and the counter is then not reset.
                    if (localData.Count > 0)
                    {
                        var jobsWithInventory = await InventoryHelper.CalculateMissingInventoriesForJobsAsync<ITechJob>(localData, fromDate).ConfigureAwait(false);
                        InvokeOnMainThread(() =>
                        {
                            if (!token.IsCancellationRequested)
                            {
                                Jobs = jobsWithInventory;
                            }
                        });
                        _loadDataCounter = 0; // to calculate inventory only on first tab open
                    }
                }
                // A range starting before today always resets the counter to 0, so coming back to
                // Today or Future starts the count over.
                _loadDataCounter = fromDate.Date < DateTime.Today ? 0 : _loadDataCounter; // to reset counter when tab is moved from future to past and calculate inventory again

                token.ThrowIfCancellationRequested();
            }, token);
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            var fromDate = (DateTime)arg[0];
            var toDate = (DateTime)arg[1];
            var token = (CancellationToken)arg[2];

            // Always false here, so the service never calculates inventory in this path.
            var calculateInventory = false;
            var remoteJobs = await GetRemoteJobs(fromDate, toDate, calculateInventory, token).ConfigureAwait(false);
            // Computed from the fresh remote jobs before the other sync steps run.
            var jobIdsWithRequiredCoc = GetJobIdsWithRequiredCoc(remoteJobs);
            await SyncActiveJobsInJobList(calculateInventory, token).ConfigureAwait(false);
            await _timeRecordManager.SyncAppointmentsInJobList(empNo, fromDate, toDate, Filter, IsShowingAppointmentsInJobList, token).ConfigureAwait(false);

            await LoadCocFormsAsync(jobIdsWithRequiredCoc).ConfigureAwait(false);
            // Call this method after "LoadCocFormsAsync" to save CocForm Uids before coc document syncing:
            await _systemApprovalManager.GetRemoteSystemApprovals(Mapper.Map<List<TechJob>>(remoteJobs)).ConfigureAwait(false);
            // Started without awaiting, so GetRemoteData can complete before the COC documents
            // finish syncing.
            LoadCocDocsAsync(jobIdsWithRequiredCoc);
        }

        private List<int> GetJobIdsWithRequiredCoc(List<TechJobModel> remoteJobs)
        {
            // A null list is treated as empty. Only install jobs not flagged by IsAdtJob and whose
            // employee status is not "Cleared" qualify.
            var jobs = (remoteJobs ?? new List<TechJobModel>()).Where(x => x.IsInstall && !x.IsAdtJob && x.EmployeeStatus != "Cleared");
            
            // Past keeps jobs assigned on or after today plus PastTab days, so -7 means the last
            // seven days. Future keeps jobs up to today plus FutureTab days. Today keeps all of
            // them.
            jobs = Filter switch
            {
                DateFilterType.Past => jobs.Where(
                    x => x.assign_date >= DateTime.Today.AddDays(Configuration.ClientOptions.CocFormsSyncDaysCount.PastTab)),
                DateFilterType.Future => jobs.Where(
                    x => x.assign_date <= DateTime.Today.AddDays(Configuration.ClientOptions.CocFormsSyncDaysCount.FutureTab)),
                _ => jobs
            };

            // A job number is returned once even when several visits share it.
            return jobs.Select(x => x.JobNo).Distinct().ToList();
        }

        async Task<List<TechJobModel>> GetRemoteJobs(DateTime fromDate, DateTime toDate, bool calculateInventory, CancellationToken token)
        {
            var techJobs = await DependencyResolutionManager.Resolve<IJobServiceClient>(token).GetAssignedJobsByDateRange(fromDate, toDate, calculateInventory).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();

            // A null or empty result returns without calling SaveAll, so stored jobs for the range
            // are left unchanged.
            if (techJobs == null || !techJobs.Any())
            {
                return techJobs;
            }
            await StorageClient.SaveAll(techJobs, fromDate, toDate, empNo).ConfigureAwait(false);

            return techJobs;
        }

        private async Task LoadCocFormsAsync(List<int> jobIdsWithRequiredCoc)
        {
            // An empty list skips the manager call entirely.
            if (jobIdsWithRequiredCoc.Count == 0)
            {
                return;
            }

            await _cocManager.LoadCocFormsForJobsAsync(jobIdsWithRequiredCoc).ConfigureAwait(false);
        }

        private async Task LoadCocDocsAsync(List<int> jobIdsWithRequiredCoc)
        {
            if (jobIdsWithRequiredCoc.Count == 0)
            {
                return;
            }

            var jobsWithRequiredCoc = await _cocManager.GetCocFormListByJobIdsListAsync(jobIdsWithRequiredCoc).ConfigureAwait(false);
            await _cocManager.SyncCocDocumentsAsync(jobsWithRequiredCoc).ConfigureAwait(false);
        }

        private async Task SyncActiveJobsInJobList(bool calculateInventory, CancellationToken token)
        {
            // The active job is only synced on the Today tab.
            if (Filter != DateFilterType.Today)
            {
                return;
            }
            // Get active job
            var jobsOnSiteModels = await StorageClient.GetJobsOnSiteEnroute("On-site", "En-Route", empNo).ConfigureAwait(false);
            var onSite = jobsOnSiteModels.FirstOrDefault();

            // The date is null when no job is on-site or en-route.
            var date = onSite?.assign_date.Date;

            // When the active job was assigned on another day, that day's jobs are fetched and
            // stored. The local merge can then find the active job.
            if (date != DateTime.Today && date != null)
            {
                await GetRemoteJobs(date.Value, date.Value, calculateInventory, token).ConfigureAwait(false);
            }
        }

        public Task LoadDataAsync(DateFilterType filter)
        {
            // Task.Run unwraps the Task returned by the lambda. The catch only covers a
            // cancellation thrown while starting GetSyncedDataAsync; a later cancellation ends up
            // in the returned task.
            return Task.Run(() =>
            {
                _loadDataCounter = 0;
                Filter = filter;
                var rangeDate = GetDateRangeByFilter(filter);
                Interlocked.Exchange(ref _cts, new CancellationTokenSource()).Cancel();
                try
                {
                    return GetSyncedDataAsync(rangeDate.Item1, rangeDate.Item2, _cts.Token);
                }
                catch (OperationCanceledException)
                { }

                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// IsBusy is set before the background reload. The finally block clears it on the main
        /// thread even when loading throws.
        /// </summary>
        public void Refresh()
        {
            IsBusy = true;
            Task.Run(async () =>
            {
                try
                {
                    await LoadDataAsync().ConfigureAwait(false);
                }
                finally
                {
                    InvokeOnMainThread(() => { IsBusy = false; });
                }
            });
        }

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            switch (actionName)
            {
                case AppointmentIn:
                case AppointmentOut:
                    return (args) => StartStopAppointmentOnClose();
                case AppointmentInPrevious:
                    return (args) =>
                    {
                        // Every appointment in the current list is marked RecordedPreviously in
                        // place. Because the list reference stays the same, Jobs is notified
                        // explicitly.
                        Jobs.ForEach(x =>
                        {
                            if (x is TimeOffAppointmentUiModel appointment)
                            {
                                appointment.TimeOffState = (byte) TimeOffState.RecordedPreviously;
                            }
                        });
                        NotifyPropertyChanged(nameof(Jobs));
                    };
                default:
                    // Any other action name, including an empty one, falls through to the base
                    // class.
                    return base.GetOnClosePageAction(actionName, job);
            }
        }

        private Task LoadDataAsync()
        {
            return LoadDataAsync(Filter);
        }

        private void StartStopAppointmentOnClose()
        {
            // The badge counter is reset, then the current tab reloads without awaiting.
            BadgesService.Instance.UpdateTimeRecordBadgesCounter(0, true);
            LoadDataAsync();
        }

        private Tuple<DateTime, DateTime> GetDateRangeByFilter(DateFilterType filter)
        {
            switch (filter)
            {
                case DateFilterType.Past:
                    // Past runs from Configuration.OnSiteEnrouteJobsPeriod to yesterday, and
                    // Future from tomorrow to SqlDateTime.MaxValue.
                    return new Tuple<DateTime, DateTime>(Configuration.OnSiteEnrouteJobsPeriod, DateTime.Today.AddDays(-1));
                case DateFilterType.Future:
                    return new Tuple<DateTime, DateTime>(DateTime.Today.AddDays(1), SqlDateTime.MaxValue);
                default:
                    // Today, and any other filter value, uses today as both the start and the end
                    // of the range.
                    return new Tuple<DateTime, DateTime>(DateTime.Today, DateTime.Today);
            }
        }

        private async Task CheckJhaFromPopUpAsync()
        {
            var (jhaflag, jobIsInProgress) = await JhaFormHelper.CheckJhaFormAsync();
            // The JHA form only opens when the job in progress is on-site and its JHA form is
            // neither stored nor submitted.
            if (jobIsInProgress?.EmployeeStatus == "On-site" && jhaflag is { available: false, isSubmitted: false })
            {
                // An empty action name goes to the base handler. A null result becomes a no-op so
                // the modal always receives an action.
                var onClosePageAction = GetOnClosePageAction(string.Empty, jobIsInProgress) ?? (_ => { });
                await ShowModalNavViewModelAsync<JhaFormViewModel>(onClosePageAction, jobIsInProgress);
            }
        }
    }
}
