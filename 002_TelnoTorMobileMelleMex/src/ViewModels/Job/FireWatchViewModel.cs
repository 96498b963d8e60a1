/*
 * Keeps the fire watch record for one employee and job sequence. An out-of-service step saves the
 * start time, license, expected duration and reason. A later in-service step saves the end time.
 * Loading goes through the base GetSyncedData, which uses the two overrides: GetRemoteData caches
 * the server record in the local database when its Id is positive, and GetLocalData reads the
 * cached record back and fills the fields and their view states. Submitting either creates the
 * record or closes it, and then hands the update task to BackAsync. The reason is picked on
 * FireWatchReasonViewModel's page and returned through the close action.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class FireWatchViewModel : BaseViewModel
    {
        private readonly IFireWatchServiceClient _fireWatchService;
        private FireWatchModel _fireWatch;

        /// <summary>
        /// Passes null to the base constructor and sets techJob here. The handler is attached
        /// before GetSyncedData so that properties set during loading also refresh the command.
        /// </summary>
        public FireWatchViewModel(TechJobModel job) : base(null)
        {
            _fireWatchService = DependencyResolutionManager.Resolve<IFireWatchServiceClient>();

            techJob = job;
            // Every property change, not just input fields, makes the submit command check
            // CanExecute again.
            PropertyChanged += ViewModelPropertyChanged;
            GetSyncedData();
        }

        ~FireWatchViewModel()
        {
            PropertyChanged -= ViewModelPropertyChanged;
        }

        #region Properties

        public string License
        {
            get { return _license; }
            set
            {
                if (string.Equals(_license, value, StringComparison.Ordinal)) return;

                _license = value;
                NotifyPropertyChanged(nameof(IsSubmitButtonEnable));
                NotifyPropertyChanged(nameof(InOutServiceCommand));
                NotifyPropertyChanged(nameof(License));
            }
        }

        public DateTime OutOfServiceDate
        {
            get { return _outOfServiceDate; }
            set
            {
                if (DateTime.Equals(_outOfServiceDate, value)) return;

                _outOfServiceDate = value;
                NotifyPropertyChanged(nameof(InOutServiceCommand));
                NotifyPropertyChanged(nameof(OutOfServiceDate));
            }
        }

        public TimeSpan OutOfServiceTime
        {
            get { return _outOfServiceTime; }
            set
            {
                if (TimeSpan.Equals(_outOfServiceTime, value)) return;

                _outOfServiceTime = value;
                NotifyPropertyChanged(nameof(InOutServiceCommand));
                NotifyPropertyChanged(nameof(OutOfServiceTime));
            }
        }

        public DateTime? InServiceDate
        {
            get { return _inServiceDate; }
            set
            {
                // Compares through the getter, which returns the same field, so a null-to-null or
                // equal-value set raises nothing.
                if (Nullable.Equals(InServiceDate, value)) return;

                _inServiceDate = value;
                NotifyPropertyChanged(nameof(InOutServiceCommand));
                NotifyPropertyChanged(nameof(InServiceDate));
            }
        }

        public TimeSpan? InServiceTime
        {
            get { return _inServiceTime; }
            set
            {
                if (Nullable.Equals(InServiceTime, value)) return;

                _inServiceTime = value;
                NotifyPropertyChanged(nameof(InOutServiceCommand));
                NotifyPropertyChanged(nameof(InServiceTime));
            }
        }

        public string DurationByDay
        {
            get => _durationByDay;
            set
            {
                if (string.Equals(_durationByDay, value, StringComparison.Ordinal)) return;

                _durationByDay = value;
                NotifyPropertyChanged(nameof(IsSubmitButtonEnable));
                NotifyPropertyChanged(nameof(InOutServiceCommand));
                NotifyPropertyChanged(nameof(DurationByDay));
            }
        }

        public string Reason
        {
            get { return _reason; }
            set
            {
                if (string.Equals(_reason, value, StringComparison.Ordinal)) return;

                _reason = value;
                NotifyPropertyChanged(nameof(IsSubmitButtonEnable));
                NotifyPropertyChanged(nameof(InOutServiceCommand));
                NotifyPropertyChanged(nameof(Reason));
            }
        }

        public ViewStatus StartFieldStatus
        {
            get { return _startFieldStatus; }
            set
            {
                if (_startFieldStatus == value) return;

                _startFieldStatus = value;
                NotifyPropertyChanged(nameof(StartFieldStatus));
            }
        }

        public ViewStatus StopFieldStatus
        {
            get { return _stopFieldStatus; }
            set
            {
                if (_stopFieldStatus == value) return;

                _stopFieldStatus = value;
                NotifyPropertyChanged(nameof(StopFieldStatus));
            }
        }

        public string SubmitButtonTitle
        {
            get { return _submitButtonTitle; }
            set
            {
                if (string.Equals(_submitButtonTitle, value, StringComparison.Ordinal)) return;

                _submitButtonTitle = value;
                NotifyPropertyChanged(nameof(SubmitButtonTitle));
            }
        }

        /// <summary>
        /// Created once on first access. Its CanExecute is IsSubmitButtonEnable, which the handler
        /// attached in the constructor re-evaluates.
        /// </summary>
        public ICommand InOutServiceCommand => _inOutServiceCommand ?? (_inOutServiceCommand = GetThrottledCommand(
            () => InOutService(),
            () => IsSubmitButtonEnable));
        private ICommand _inOutServiceCommand;

        public ICommand AddReasonCommand => _addReasonCommand ?? (_addReasonCommand = GetThrottledCommand(async () =>
        {
            await AddReasonAsync();
        }));
        private ICommand _addReasonCommand;

        /// <summary>
        /// Allowed while there is no record yet, or the record has no TimeEnd, and while License,
        /// DurationByDay and Reason are all non-blank. Dates and times are not checked here. A
        /// record that already has TimeEnd keeps the button disabled whatever is typed.
        /// </summary>
        private bool IsSubmitButtonEnable =>
            (_fireWatch?.TimeEnd == null)
                && !string.IsNullOrWhiteSpace(License)
                && !string.IsNullOrWhiteSpace(DurationByDay)
                && !string.IsNullOrWhiteSpace(Reason);

        private string _license;
        private DateTime _outOfServiceDate;
        private TimeSpan _outOfServiceTime;
        /// <summary>
        /// The in-service fields start at the date and time of construction. FillFields sets them
        /// again after loading.
        /// </summary>
        private DateTime? _inServiceDate = DateTime.Today;
        private TimeSpan? _inServiceTime = DateTime.Now.TimeOfDay;
        private string _durationByDay;
        private string _reason;
        private ViewStatus _startFieldStatus;
        private ViewStatus _stopFieldStatus;
        private string _submitButtonTitle = Texts.InService;
        #endregion Properties

        #region Override properties and methods

        protected override bool ShouldStartSyncProgress => true;

        /// <summary>
        /// Returns at once without a job. Only a fetched record with an Id above 0 is written to
        /// the local database, so a missing or empty result leaves the local copy as it was.
        /// </summary>
        protected override async Task GetRemoteData(params object[] args)
        {
            if (techJob == null) return;

            IsBusy = true;
            FireWatchModel fireWatch = await _fireWatchService.GetFireWatchAsync(techJob.JobNo, App.empNo, techJob.seqNo).ConfigureAwait(false);
            if (fireWatch?.Id > 0)
            {
                await _db.Save(fireWatch).ConfigureAwait(false);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Looks up by employee, job number and sequence number. A null result makes FillFields
        /// fall back to defaults, and InitFieldsStatus then shows the empty start form.
        /// </summary>
        protected override async Task GetLocalData(params object[] args)
        {
            var fireWatch =
                await _db.FirstOrDefault<FireWatchModel>(x =>
                    x.EmpNo == App.empNo && x.JobNo == techJob.JobNo && x.SeqNo == techJob.seqNo).ConfigureAwait(false);

            _fireWatch = fireWatch;
            FillFields();
            InitFieldsStatus();
        }

        /// <summary>
        /// Returning from the reason page copies its first argument into Reason when that argument
        /// is a string. A close from any other page uses the base behaviour.
        /// </summary>
        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            return actionName == nameof(FireWatchReasonViewModel)
                ? new Action<object[]>((args) =>
                {
                    if (args?.FirstOrDefault() is string reason)
                        Reason = reason;
                })
                : base.GetOnClosePageAction(actionName, job);
        }

        #endregion Override properties and methods

        #region Methods

        /// <summary>
        /// With no record, it creates one whose TimeStart is the selected date plus the selected
        /// time. For example, a date at midnight plus 08:30 gives 08:30 on that day. A non-numeric
        /// DurationByDay parses to 0. With an existing record, it sets TimeEnd from the in-service
        /// date and time instead.
        /// </summary>
        private Task InOutService()
        {
            if (_fireWatch == null)
            {
                int.TryParse(DurationByDay, out int duration);

                _fireWatch = new FireWatchModel
                {
                    JobNo = techJob.JobNo,
                    SeqNo = (int)techJob.seqNo,
                    EmpNo = App.empNo,
                    CreateDate = DateTime.Today,
                    TimeStart = OutOfServiceDate.Add(OutOfServiceTime),
                    Issue = Reason,
                    License = License,
                    ExpectedDuration = duration
                };
            }
            else
            {
                // The comparison uses lifted nullable operators, so when InServiceDate is null the
                // check is false and no alert is shown.
                if (_fireWatch.TimeStart > InServiceDate?.Add(InServiceTime.Value))
                    return PopupService.ShowAlert(Texts.TimeInPunchPunchInTimeLessThanPunchOut);

                _fireWatch.TimeEnd = InServiceDate?.Add(InServiceTime.Value);
            }

            // The update task starts here and is passed to BackAsync along with the fire watch
            // action title, rather than being awaited in this method.
            Task<bool> updateFireWatch = _fireWatchService.UpdateFireWatchAsync(new FireWatchUpdateLocal
            {
                FireWatchModel = _fireWatch,
                JobNo = techJob?.JobNo ?? 0
            });

            return BackAsync(ActionTitleConsts.FireWatch.Text, updateFireWatch);
        }

        private Task AddReasonAsync()
        {
            return ShowViewModelAsync<FireWatchReasonViewModel>(GetOnClosePageAction(nameof(FireWatchReasonViewModel), techJob), techJob, Reason, _fireWatch);
        }

        /// <summary>
        /// Each setter raises its own notifications, so the form updates field by field. With no
        /// record, License and Reason become null, the dates become today and the times become now.
        /// An ExpectedDuration of 3 shows as "3".
        /// </summary>
        private void FillFields()
        {
            SubmitButtonTitle = _fireWatch.GetButtonTitle();

            License = _fireWatch?.License;
            OutOfServiceDate = _fireWatch?.TimeStart ?? DateTime.Today;
            OutOfServiceTime = _fireWatch?.TimeStart.TimeOfDay ?? DateTime.Now.TimeOfDay;
            InServiceDate = _fireWatch?.TimeEnd ?? DateTime.Today;
            InServiceTime = _fireWatch?.TimeEnd?.TimeOfDay ?? DateTime.Now.TimeOfDay;
            DurationByDay = _fireWatch?.ExpectedDuration.ToString();
            Reason = _fireWatch?.Issue;
        }

        /// <summary>
        /// No record: the start fields are editable and the stop fields are hidden. Open record:
        /// the start fields are read-only and the stop fields are editable. Closed record: both
        /// sets are read-only.
        /// </summary>
        private void InitFieldsStatus()
        {
            StartFieldStatus = _fireWatch != null ? ViewStatus.Readonly : ViewStatus.Normal;
            StopFieldStatus = _fireWatch == null
                ? ViewStatus.Hidden
                : !_fireWatch.TimeEnd.HasValue ? ViewStatus.Normal : ViewStatus.Readonly;
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            (InOutServiceCommand as Xamarin.Forms.Command)?.ChangeCanExecute();
        }

        #endregion Methods
    }
}
