/*
 * Backs a time-card punch-out screen. It loads time-off reasons and sub-reasons from local storage
 * and a time-card service, lets the user pick a reason, sub-reason, job and times, and decides
 * whether the punch can be submitted. The constructor seeds the times with the current minute,
 * then starts Init and GetSyncedData without awaiting them. The NotifyPropertyChanged override
 * drives the screen: a new reason refilters sub-reasons, clears sub-type and job number, applies
 * the Business Call rules and may reload jobs. A date change reruns those rules, and typing a job
 * number filters the cached job list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Helpers.Translation;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using TechPortal.Common;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal class TimeOutPunchViewModel : TimeCardPunchOutBaseViewModel
    {
        #region Private fields

        private ICommand _punchCommand;
        /// <summary>
        /// Hour bounds are compared with TotalHours of the current time of day. Drive Home covers
        /// after 10:00 up to 18:00 inclusive, and Drive In covers 05:00 to 10:00 inclusive; at
        /// exactly 10:00 only the Drive In window matches.
        /// </summary>
        private const int DriveHomeBusinessCallHoursStart = 10;
        private const int DriveHomeBusinessCallHoursEnd = 18;
        private const int DriveInBusinessCallHoursStart = 5;
        private const int DriveInBusinessCallHoursEnd = 10;

        #endregion

        #region Properties

        private string _subTypeUI;

        /// <summary>
        /// For time-out-and-in reasons the punch is valid only when in and out times differ; both
        /// at 14:30 gives false. Every other reason passes this check.
        /// </summary>
        private bool IsTimeOutAndInReasonNeedsValid
        {
            get
            {
                if (IsTimeOutAndInReason)
                {
                    return !(PunchInTimeValue.Ticks == PunchOutTimeValue.Ticks);
                }
                return true;
            }
        }

        /// <summary>
        /// Phone-call and drive-call on-call reasons need a job number that JobHelper accepts;
        /// other reasons pass regardless of JobNoString.
        /// </summary>
        private bool IsOnCallPhoneCallValid
        {
            get { return !IsOnCallPhoneCall || IsJobNoValid; }
        }

        private bool IsOnCallDriveCallValid
        {
            get { return !IsOnCallDrive || IsJobNoValid; }
        }

        private bool IsJobNoValid
        {
            get { return JobHelper.IsJobNoValid(JobNoString); }
        }

        /// <summary>
        /// Additional info is required only while its field is visible, and never for miscellaneous
        /// reasons.
        /// </summary>
        private bool IsAdditionalInfoValid
        {
            get { return !IsAdditionalInfoVisible || !string.IsNullOrEmpty(AdditionalInfoText) || IsMiscellaneous; }
        }

        #endregion

        #region Override properties

        protected override bool ShouldStartSyncProgress
        {
            get { return false; }
        }

        /// <summary>
        /// Only the getters are overridden; assignments, such as those in the constructor, still go
        /// through the base setters.
        /// </summary>
        public override TimeSpan PunchInTimeValue
        {
            get => base.PunchInTimeValue;
        }

        public override TimeSpan PunchOutTimeValue
        {
            get => base.PunchOutTimeValue;
        }

        #endregion

        #region ctor

        public TimeOutPunchViewModel()
            : this(0)
        {
        }

        /// <summary>
        /// Times are truncated to the minute, so 14:37:52 becomes 14:37:00, and the in time starts
        /// equal to the out time. A job number of zero or less, including the 0 passed by the
        /// parameterless constructor, leaves JobNoString empty.
        /// </summary>
        public TimeOutPunchViewModel(int jobNo)
        {
            IsBusy = true;
            TimeSpan timeOfDay = DateTime.Now.TimeOfDay;
            PunchOutTimeValue = new TimeSpan(timeOfDay.Hours, timeOfDay.Minutes, 0);
            PunchInTimeValue = PunchOutTimeValue;
            PunchDateValue = DateTime.Now.Date;
            JobNoString = jobNo > 0 ? jobNo.ToString() : string.Empty;
            // Neither Init nor GetSyncedData is awaited, so the constructor returns before any
            // data is loaded.
            Init();
            GetSyncedData();
        }

        #endregion

        #region Additional properties

        /// <summary>
        /// Backing lists start empty rather than null, so HasSubTypes, ListHeightRequest and the
        /// filters work before data arrives.
        /// </summary>
        private List<TimeOffTypeModel> _timeOffTypes = new List<TimeOffTypeModel>();

        private List<TechJobClearedUiModel> _jobs = new List<TechJobClearedUiModel>();

        private List<string> _outReasons = new List<string>();

        private List<string> _outReasonsUI = new List<string>();

        private List<string> _outSubReasons = new List<string>();

        private List<string> _outSubReasonsUI = new List<string>();

        private List<TimeOffSubTypeModel> _timeOffSubTypes = new List<TimeOffSubTypeModel>();

        /// <summary>
        /// Setters in this region compare by reference through Equals, so assigning a new list with
        /// the same contents still raises notifications. PunchOutReasonId is notified too because
        /// it is looked up in this list by name.
        /// </summary>
        public List<TimeOffTypeModel> TimeOffTypes
        {
            get => _timeOffTypes;
            set
            {
                if (Equals(TimeOffTypes, value))
                    return;

                _timeOffTypes = value;

                NotifyPropertyChanged(nameof(PunchOutReasonId));
                NotifyPropertyChanged(nameof(TimeOffTypes));
            }
        }

        public List<TechJobClearedUiModel> Jobs
        {
            get => _jobs;
            set
            {
                if (Equals(Jobs, value))
                    return;

                _jobs = value;

                NotifyPropertyChanged(nameof(ListHeightRequest));
                NotifyPropertyChanged(nameof(Jobs));
            }
        }

        public List<string> OutReasons
        {
            get => _outReasons;
            set
            {
                if (Equals(OutReasons, value))
                    return;

                _outReasons = value;

                NotifyPropertyChanged(nameof(OutReasons));
            }
        }

        public List<string> OutReasonsUI
        {
            get => _outReasonsUI;
            set
            {
                if (Equals(OutReasonsUI, value))
                    return;

                _outReasonsUI = value;

                NotifyPropertyChanged(nameof(OutReasonsUI));
            }
        }

        /// <summary>
        /// HasSubTypes and IsValid are notified because validity requires a sub-type only when this
        /// list is non-empty.
        /// </summary>
        public List<string> OutSubReasons
        {
            get => _outSubReasons;
            set
            {
                if (Equals(OutSubReasons, value))
                    return;

                _outSubReasons = value;

                NotifyPropertyChanged(nameof(HasSubTypes));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(OutSubReasons));
            }
        }

        public List<string> OutSubReasonsUI
        {
            get => _outSubReasonsUI;
            set
            {
                if (Equals(OutSubReasonsUI, value))
                    return;

                _outSubReasonsUI = value;

                NotifyPropertyChanged(nameof(OutSubReasonsUI));
            }
        }

        public List<TimeOffSubTypeModel> TimeOffSubTypes
        {
            get => _timeOffSubTypes;
            set
            {
                if (Equals(TimeOffSubTypes, value))
                    return;

                _timeOffSubTypes = value;

                NotifyPropertyChanged(nameof(SubTypeId));
                NotifyPropertyChanged(nameof(TimeOffSubTypes));
            }
        }

        /// <summary>
        /// The command is created on first access and cached; GetThrottledCommand wraps the call to
        /// PunchOutOnCall.
        /// </summary>
        public ICommand PunchCommand
        {
            get
            {
                return _punchCommand ?? (_punchCommand =
                    GetThrottledCommand(
                        async delegate ()
                        {
                            await PunchOutOnCall();
                            return;
                        }, null));
            }
        }

        public int ListHeightRequest
        {
            // Each row is 34 units, plus one extra row when there are any jobs: 3 jobs give (3 +
            // 1) * 34 = 136, and an empty list gives 0.
            get => (Jobs.Any() ? Jobs.Count + 1 : 0) * 34;
        }

        public int PunchOutReasonId
        {
            // Returns the Id of the first type whose Name equals PunchOutReason, or 0 when the
            // list is null or nothing matches.
            get => TimeOffTypes?.FirstOrDefault(t => t.Name == PunchOutReason)?.Id ?? 0;
        }

        public bool HasSubTypes
        {
            get => OutSubReasons.Count > 0;
        }

        public int SubTypeId
        {
            // A null SubType is matched as an empty string; the result is 0 when no sub-type has
            // that name.
            get => TimeOffSubTypes?.FirstOrDefault(el => el.Name == (SubType ?? string.Empty))?.SubTypeId ?? 0;
        }

        /// <summary>
        /// SubTypeUI stores the translated text, while SubType is derived from it by translating
        /// back. Setting either one raises changes for SubType, SubTypeId and IsValid.
        /// </summary>
        public string SubTypeUI
        {
            get => _subTypeUI;
            set
            {
                if (string.Equals(_subTypeUI, value, StringComparison.Ordinal))
                    return;

                _subTypeUI = value;

                NotifyPropertyChanged(nameof(SubType));
                NotifyPropertyChanged(nameof(SubTypeId));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(SubTypeUI));
            }
        }

        public string SubType
        {
            get => TimeOffTranslationHelper.TranslateBackTimeOffType(SubTypeUI);
            set
            {
                // Compares with the back-translated current value ordinally, so re-setting the
                // same sub-type is a no-op.
                if (string.Equals(SubType, value, StringComparison.Ordinal))
                    return;

                SubTypeUI = TimeOffTranslationHelper.TranslateTimeOffType(value);

                NotifyPropertyChanged(nameof(SubTypeId));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(SubType));
            }
        }

        /// <summary>
        /// The getter has side effects: it records activity and, once per reason selection, applies
        /// the default punch time. A reason is required, plus a sub-type when sub-reasons exist,
        /// additional info when required, and a job number for on-call reasons. The time-out-and-in
        /// check runs last.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                SetLastActivityTime();
                SetPunchOutTimeByDefault();

                if (!string.IsNullOrEmpty(PunchOutReason)
                    && (!HasSubTypes || !string.IsNullOrEmpty(SubType))
                    && IsAdditionalInfoValid
                    && IsOnCallDriveCallValid
                    && IsOnCallPhoneCallValid)
                {
                    return IsTimeOutAndInReasonNeedsValid;
                }

                return false;
            }
        }

        /// <summary>
        /// Runs the last non-productive job, en-route job and last clear date lookups one after
        /// another, then sets activity and default punch time. Any exception goes to ReportService
        /// and is not rethrown.
        /// </summary>
        protected override async Task Init()
        {
            try
            {
                await GetLastNonProdCompletedJob();

                await SetIfAnyJobIsOnSiteEnRoute();

                await GetLastClearDate();

                SetLastActivityTime();
                SetPunchOutTimeByDefault();


            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Storage reads and translation use ConfigureAwait(false) and may finish off the main
        /// thread. For that reason, all bound properties are assigned inside InvokeOnMainThread.
        /// </summary>
        protected override async Task GetLocalData(params object[] arg)
        {
            List<TimeOffTypeModel> timeOffTypes =
                await StorageClient.GetActiveTimeOffTypes().ConfigureAwait(false);
            List<TimeOffSubTypeModel> timeOffSybTypes =
                await StorageClient.Get<TimeOffSubTypeModel>().ConfigureAwait(false);

            List<string> outReasons = timeOffTypes.Select(el => el.Name).ToList();
            List<string> outReasonsUi =
                TimeOffTranslationHelper.TranslateListOfTimeOffs(outReasons);

            InvokeOnMainThread(
                () =>
                {
                    TimeOffTypes = timeOffTypes;
                    TimeOffSubTypes = timeOffSybTypes;

                    OutReasons = outReasons;
                    OutReasonsUI = outReasonsUi;
                    // Runs after OutReasons is set because it filters that list in place.
                    CheckSpecialTypes();

                    if (!string.IsNullOrEmpty(JobNoString))
                    {
                        // A job number passed to the constructor preselects the on-call drive
                        // reason.
                        PunchOutReason = "On Call Drive Time";
                    }
                });

            await LoadJobs().ConfigureAwait(false);
        }

        /// <summary>
        /// Refreshes stored time-off types and sub-types from the service. A null or empty remote
        /// list leaves stored types untouched, but sub-types are refreshed in every case.
        /// </summary>
        protected override async Task GetRemoteData(params object[] arg)
        {
            List<TimeOffTypeModel> localTimeOffTypes =
                await StorageClient.Get<TimeOffTypeModel>().ConfigureAwait(false);

            var cardServiceClient = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
            List<TimeOffTypeModel> remoteTimeOffTypes = await cardServiceClient.GetTimeOffTypes().ConfigureAwait(false);
            if (remoteTimeOffTypes?.Count > 0)
            {
                OutReasons = remoteTimeOffTypes.Select(el => el.Name).ToList();
                CheckSpecialTypes();

                // Every remote type is marked active before saving.
                remoteTimeOffTypes.ForEach(el => el.IsActive = true);
                await StorageClient.SaveAll(remoteTimeOffTypes).ConfigureAwait(false);

                // A local type stays active only if its Id still exists remotely. Name and details
                // are copied from the remote type, or blanked when it is gone, and the duration
                // keeps its local value when there is no remote match.
                localTimeOffTypes.ForEach(
                    l =>
                    {
                        var r = remoteTimeOffTypes.FirstOrDefault(el => el.Id == l.Id);

                        l.IsActive = r != null;
                        l.Name = r?.Name ?? string.Empty;
                        l.Details = r?.Details ?? string.Empty;
                        l.Duration = r?.Duration ?? l.Duration;
                    });
                await StorageClient.SaveAll(localTimeOffTypes).ConfigureAwait(false);
            }
            await LoandSaveTimeOffSubTypes(cardServiceClient).ConfigureAwait(false);
        }

        /// <summary>
        /// The base notification is raised first, then dependent state is updated. Date changes
        /// call BusinessCallCorrection with onDateChange false, so a sub-type is reassigned only
        /// when a Drive Home sub-type had to be cleared.
        /// </summary>
        public override void NotifyPropertyChanged(string propertyName)
        {
            base.NotifyPropertyChanged(propertyName);

            if (propertyName == nameof(PunchDateValue))
            {
                BusinessCallCorrection(onDateChange: false);
            }
            else if (propertyName == nameof(PunchOutReasonUI))
            {
                FilterSubReason();
                NotifyPropertyChanged(nameof(IsOvernightActivity));
                NotifyPropertyChanged(nameof(IsPunchOutTimeEqualsPunchIn));
            }
            else if (propertyName == nameof(JobNoString))
            {
                JobNoOnChange(JobNoString);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Resetting punchTimeDefined makes the next IsValid read apply the default punch time
        /// again. Sub-reasons are those whose ParentTypeId matches the selected reason's Id.
        /// </summary>
        private void FilterSubReason()
        {
            punchTimeDefined = false;
            OutSubReasons = TimeOffSubTypes?.Where(el => el.ParentTypeId == PunchOutReasonId).Select(el => el.Name)
                .ToList();
            OutSubReasonsUI = TimeOffTranslationHelper.TranslateListOfTimeOffs(OutSubReasons);

            // Sub-type and job number are cleared before BusinessCallCorrection so it starts from
            // an empty sub-type.
            SubType = string.Empty;
            SubTypeUI = string.Empty;

            JobNoString = string.Empty;

            BusinessCallCorrection(onDateChange: true);

            LoadJobsIfNeeded();

            // Text left over from a previous reason is dropped when the field is hidden.
            if (!IsAdditionalInfoVisible)
            {
                AdditionalInfoText = null;
            }
        }

        protected override TimeOffTypeModel GetTimeOff()
        {
            // Returns null when no type has the selected reason name.
            return TimeOffTypes.FirstOrDefault(t => t.Name == PunchOutReason);
        }

        protected override int GetAssociatedJobNumber()
        {
            if (IsOnCallDrive || IsOnCallPhoneCall)
            {
                // Only on-call drive and phone reasons carry a job; text that does not parse,
                // including an empty string, yields 0.
                int.TryParse(JobNoString, out int jobNum);
                return jobNum;
            }

            return 0;
        }

        protected override int? GetAssociatedJobSeqNo()
        {
            // The sequence number is reported only for on-call reasons; for any other reason the
            // result is null.
            return !IsOnCallDrive && !IsOnCallPhoneCall ? null : JobSeqNo;
        }

        protected override int GetTimeoffSubTypeId()
        {
            return SubTypeId;
        }

        protected override string GetAdditionalInformatio()
        {
            if (!string.IsNullOrEmpty(GetAdditionalInfo()))
            {
                // Keeps only ASCII letters, digits, spaces and hyphens; "Mtg #4, room B" becomes
                // "Mtg 4 room B".
                return new Regex("[^a-zA-Z0-9 -]").Replace(GetAdditionalInfo(), "");
            }

            return string.Empty;
        }

        protected override bool IsPartTimeRecord(string timeRecordReason)
        {
            // True only for the exact reason text "Parts".
            return timeRecordReason == "Parts";
        }

        private void LoadJobsIfNeeded()
        {
            if (IsOnCallDrive || IsOnCallPhoneCall)
            {
                // Loading runs on the thread pool without awaiting; LoadJobs posts its result back
                // to the main thread.
                Task.Run(LoadJobs);
            }
        }

        private void JobNoOnChange(object arg)
        {
            // Filtering waits until LoadJobs has filled jobsLocal.
            if (jobsLocal == null)
            {
                return;
            }

            string partJobNo = arg?.ToString() ?? string.Empty;

            // Input is cut to its first 9 characters, and the cut text is written back to
            // JobNoString below.
            if (partJobNo.Length > 9)
            {
                partJobNo = partJobNo.Substring(0, 9);
            }

            // Filtering always starts from the full cached list, so deleting characters widens the
            // results again.
            Jobs = jobsLocal;

            if (string.IsNullOrEmpty(partJobNo))
            {
                return;
            }

            JobNoString = partJobNo;

            // Prefix match on the job number text: "123" keeps 12345 and 1230 but drops 51230.
            Jobs = Jobs.Where(j => j.JobNo.ToString().StartsWith(partJobNo)).ToList();
        }

        private async Task LoadJobs()
        {
            // For on-call drive, the range starts at the later of the configured period and the
            // day after the previous pay period. Other reasons use the configured period. Phone
            // calls end at tomorrow and query by job dates; all others end today and query by
            // clear dates.
            DateTime startDate = App.Tech.PreviousPayPerid.AddDays(1);
            DateTime clearDateStart =
                IsOnCallDrive && Configuration.OnCallPhoneDriveTimePeriod <= startDate
                    ? startDate
                    : Configuration.OnCallPhoneDriveTimePeriod;
            DateTime clearDateend = IsOnCallPhoneCall ? DateTime.Today.AddDays(1) : DateTime.Today;

            List<TechJobModel> jobRepsonse = IsOnCallPhoneCall
                ? await StorageClient.GetJobsByDatesRangeAsync(clearDateStart, clearDateend, empNo)
                    .ConfigureAwait(false)
                : await StorageClient.GetJobsByClearDatesRangeAsync(clearDateStart, clearDateend, empNo)
                    .ConfigureAwait(false);

            List<TechJobClearedUiModel> jobs = 
                jobRepsonse
                    .Where(JobFilter)
                    .OrderByDescending(OrderFilter)
                    .Select(x => new TechJobClearedUiModel() { JobNo = x.JobNo, JobSeqNo = x.seqNo, ClearedTime = x.clear_date?.ToString("M/d/yyyy HH:mm tt") ?? string.Empty })
                    .ToList();

            // Kept as the unfiltered source that JobNoOnChange filters from.
            jobsLocal = jobs;

            InvokeOnMainThread(
                () =>
                {
                    Jobs = (jobs);
                });
        }

        /// <summary>
        /// Applies only to the "Business Call" reason. A Drive Home sub-type is cleared when the
        /// current time is inside the Drive Home window or the punch date is not today, and that
        /// forces a reassignment. Reassignment at 07:30 gives Drive In, and at 14:00 with today's
        /// date gives Drive Home. Otherwise, for example at 20:00, it gives plain Business Call.
        /// </summary>
        private void BusinessCallCorrection(bool onDateChange)
        {
            if (!"Business Call".Equals(PunchOutReason))
            {
                return;
            }

            bool isTimeCorrect =
                DateTime.Now.TimeOfDay.TotalHours > DriveHomeBusinessCallHoursStart &&
                DateTime.Now.TimeOfDay.TotalHours <= DriveHomeBusinessCallHoursEnd;

            if (isTimeCorrect || PunchDateValue != DateTime.Now.Date)
            {
                if (SubType.Equals("Drive Home Business Call"))
                {
                    SubType = string.Empty;
                    onDateChange = true;
                }
            }

            if (!onDateChange)
                return;

            if (DateTime.Now.TimeOfDay.TotalHours >= DriveInBusinessCallHoursStart &&
                DateTime.Now.TimeOfDay.TotalHours <= DriveInBusinessCallHoursEnd)
            {
                SubType = "Drive In Business Call";
                return;
            }

            if (DateTime.Now.TimeOfDay.TotalHours > DriveHomeBusinessCallHoursStart &&
                DateTime.Now.TimeOfDay.TotalHours <= DriveHomeBusinessCallHoursEnd &&
                PunchDateValue == DateTime.Now.Date)
            {
                SubType = "Drive Home Business Call";
                return;
            }

            SubType = "Business Call";
        }

        private string GetAdditionalInfo()
        {
            // Training, meeting and misc reasons return the free text, and on-call drive returns
            // the job number. Any other reason returns an empty string, which
            // GetAdditionalInformatio turns into an empty result.
            switch (PunchOutReason)
            {
                case "Training":
                case "Meeting":
                case "Misc":
                case "Miscellaneous":
                    return AdditionalInfoText;

                case "On Call Drive Time":
                    return JobNoString;

                default:
                    return string.Empty;
            }
        }

        private void SetPunchOutTimeByDefault()
        {
            // Runs once until FilterSubReason resets the flag, so later user edits are not
            // overwritten. Seconds are dropped. Mirroring the in time makes time-out-and-in
            // reasons invalid until the user changes one of the two times.
            if (!punchTimeDefined)
            {
                DateTime defaultPunchOutTime = GetDefaultPunchOutTime();
                PunchDateValue = defaultPunchOutTime.Date;
                PunchOutTimeValue = new TimeSpan(
                    defaultPunchOutTime.TimeOfDay.Hours, defaultPunchOutTime.TimeOfDay.Minutes, 0);
                if (IsTimeOutAndInReason)
                    PunchInTimeValue = PunchOutTimeValue;

                punchTimeDefined = true;
            }
        }

        private void CheckSpecialTypes()
        {
            // A null Tech gives a null date, so the filter is skipped.
            DateTime? date = Tech?.InstallPartsPickupDate.Date;
            DateTime now = DateTime.Now.Date;
            bool isSpecialpickupDate = date != null && date == now;
            if (isSpecialpickupDate)
            {
                // The install parts pickup reason is removed when the technician's pickup date is
                // today.
                OutReasons = OutReasons.Where(
                        el => el != "Install Parts Pickup")
                    .ToList();
            }
        }

        /// <summary>
        /// Sub-types currently held in TimeOffSubTypes are deleted from the "SqliteTimeOffSubType"
        /// table by "Id" before the remote set is saved. The in-memory TimeOffSubTypes list is not
        /// replaced here.
        /// </summary>
        private async Task LoandSaveTimeOffSubTypes(ITimeCardServiceClient cardServiceClient)
        {
            List<TimeOffSubTypeModel> remoteTimeOffSubTypes =
                await cardServiceClient.GetTimeOffSubTypes().ConfigureAwait(false);

            await StorageClient.DeleteAll<TimeOffSubTypeModel>(TimeOffSubTypes, "SqliteTimeOffSubType", "Id");

            await StorageClient.SaveAll(remoteTimeOffSubTypes);
        }

        #endregion
    }
}
