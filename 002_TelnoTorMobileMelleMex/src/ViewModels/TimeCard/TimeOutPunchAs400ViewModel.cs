/*
 * Punch-out screen where the user picks a time-off entry through a cascade: pay type, then line of
 * business, then department, then reason. The choices come from locally stored active time-off
 * types for the app language. The overridden NotifyPropertyChanged routes each selection change:
 * choosing a level clears every level below it and refills the next list from TimeOffTypes, and
 * GetTimeOff later matches all four selections. GetRemoteData refreshes the stored time-off types,
 * either fully when no "all" config is saved or when the sync service lists "TimeOffType". The
 * default punch time is computed lazily through punchTimeDefined, which is reset whenever the
 * reason changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal sealed class TimeOutPunchAs400ViewModel : TimeCardPunchOutBaseViewModel
    {
        TimeSpan punchInTimeValue;
        ICommand _jobNoChangedCommand;

        ICommand _punchCommand;
        string payTypeUi;
        string lineOfBusinessUi;
        string departmentUi;
        public TimeOutPunchAs400ViewModel() : this(0)
        {
        }

        public TimeOutPunchAs400ViewModel(int jobNo)
        {
            // Out and in times both start at the current time of day. Init and GetSyncedData are
            // started without being awaited.
            IsBusy = true;
            PunchOutTimeValue = DateTime.Now.TimeOfDay;
            PunchInTimeValue = PunchOutTimeValue;
            PunchDateValue = DateTime.Now.Date;
            // A job number of zero or less leaves the job field empty.
            JobNoString = jobNo > 0 ? jobNo.ToString() : string.Empty;
            Init();
            GetSyncedData();
        }
        public ICommand PunchCommand => _punchCommand ?? GetThrottledCommand(async () => { await PunchOutOnCall(); });

        public ICommand JobNoChangedCommand => _jobNoChangedCommand ?? GetThrottledCommand(arg => JobNoOnChange(arg));
        public TimeSpan PunchInTimeValue
        {
            get => punchInTimeValue;
            set
            {
                if (punchInTimeValue == value)
                    return;
                punchInTimeValue = value;
                // IsValid is raised because reading it can recompute the default punch time.
                NotifyPropertyChanged("IsValid");
                NotifyPropertyChanged(nameof(PunchInTimeValue));
            }
        }

        /// <summary>
        /// One extra row is added for the header. For example, 3 jobs give (3+1)*34 = 136, and an
        /// empty list gives 0 so the list takes no space.
        /// </summary>
        public int ListHeightRequest =>
            Jobs.Any() ? (Jobs.Count + 1) * 34 : 0;

        public string PayTypeUI
        {
            get => payTypeUi;
            set
            {
                if (payTypeUi == value)
                    return;
                payTypeUi = value;
                NotifyPropertyChanged("IsValid");
                NotifyPropertyChanged(nameof(PayTypeUI));
            }
        }
        public string LineOfBusinessUI
        {
            get => lineOfBusinessUi;
            set
            {
                if (lineOfBusinessUi == value) return;
                lineOfBusinessUi = value;
                NotifyPropertyChanged("IsValid");
                NotifyPropertyChanged(nameof(LineOfBusinessUI));
            }
        }
        public string DepartmentUI
        {
            get => departmentUi;
            set
            {
                if (departmentUi == value) return;
                departmentUi = value;
                // OutReasonsEnabled depends only on whether a department is chosen.
                NotifyPropertyChanged("OutReasonsEnabled");
                NotifyPropertyChanged("IsValid");
                NotifyPropertyChanged(nameof(DepartmentUI));
            }
        }


        List<TechJobClearedUiModel> jobs = new List<TechJobClearedUiModel>();
        public List<TechJobClearedUiModel> Jobs
        {
            get => jobs;
            set
            {
                // Reference comparison, so each newly filtered list raises all three
                // notifications.
                if (Equals(Jobs, value)) return;
                jobs = value;
                NotifyPropertyChanged(nameof(JobNoChangedCommand));
                NotifyPropertyChanged(nameof(ListHeightRequest));
                NotifyPropertyChanged(nameof(Jobs));
            }
        }

        List<TimeOffTypeModel> timeOffTypes = new List<TimeOffTypeModel>();
        public List<TimeOffTypeModel> TimeOffTypes
        {
            get => timeOffTypes;
            set
            {
                if (Equals(TimeOffTypes, value)) return;
                timeOffTypes = value;
                NotifyPropertyChanged(nameof(TimeOffTypes));
            }
        }

        private List<string> payTypesUi = new List<string>();
        public List<string> PayTypesUI
        {
            get => payTypesUi;
            set
            {
                if (Equals(PayTypesUI, value))
                    return;
                payTypesUi = value;
                NotifyPropertyChanged(nameof(PayTypesUI));
            }
        }

        private List<string> linesOfBusinessUi = new List<string>();
        public List<string> LinesOfBusinessUI
        {
            get => linesOfBusinessUi;
            set
            {
                if (Equals(LinesOfBusinessUI, value))
                    return;
                linesOfBusinessUi = value;
                NotifyPropertyChanged(nameof(LinesOfBusinessUI));
            }
        }

        private List<string> departmentsUi = new List<string>();
        public List<string> DepartmentsUI
        {
            get => departmentsUi;
            set
            {
                if (Equals(DepartmentsUI, value)) return;
                departmentsUi = value;
                NotifyPropertyChanged(nameof(DepartmentsUI));
            }
        }

        List<string> outReasons = new List<string>();
        public List<string> OutReasons
        {
            get => outReasons;
            set
            {
                if (Equals(OutReasons, value)) return;
                outReasons = value;
                NotifyPropertyChanged(nameof(OutReasons));
            }
        }

        List<string> outReasonsUi = new List<string>();
        public List<string> OutReasonsUI
        {
            get => outReasonsUi;
            set
            {
                if (Equals(OutReasonsUI, value)) return;
                outReasonsUi = value;
                NotifyPropertyChanged(nameof(OutReasonsUI));
            }
        }
        public bool HasSubTypes => false;

        public bool IsOvernightActivity => false;

        public override bool OutReasonsEnabled => !string.IsNullOrEmpty(DepartmentUI);
        public override bool IsAdditionalInfoVisible => false;

        public override bool IsJobEntryVisible => false;

        public override bool IsJobsListVisible => false;

        public override bool TimeEntryEditable => false;

        public override bool IsOnCallDrive => false;

        /// <summary>
        /// The reason text is matched literally against "Lunch". Reasons come from time-off type
        /// names.
        /// </summary>
        public override bool IsLunch => PunchOutReason == "Lunch";
        
        protected override bool ShouldStartSyncProgress => false;

        /// <summary>
        /// Proxies PunchOutReasonUI, so the reason and the cascade's last selection are a single
        /// stored value.
        /// </summary>
        public override string PunchOutReason
        {
            get => PunchOutReasonUI;
            set
            {
                if (PunchOutReason == value)
                    return;
                PunchOutReasonUI = value;
                NotifyPropertyChanged(nameof(PunchOutReason));
            }
        }

        /// <summary>
        /// Reading this getter has a side effect: the first read after a reason change fills in the
        /// default punch date and time. Validity itself only requires a non-empty reason.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                SetPunchOutTimeByDefault();
                return !string.IsNullOrEmpty(PunchOutReason);
            }
        }

        /// <summary>
        /// Exceptions from any of these steps are reported, and the steps after the failing one are
        /// skipped. The default punch time is derived only after the lookups and
        /// SetLastActivityTime have run.
        /// </summary>
        protected override async Task Init()
        {
            try
            {
                await GetLastNonProdCompletedJob();
                await SetIfAnyJobIsOnSiteEnRoute();
                await GetLastClearDate();
                SetLastActivityTime();
                if (!punchTimeDefined)
                    SetPunchOutTimeByDefault();
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            // Only time-off types whose LangId matches the app language are kept. The distinct pay
            // types of those entries become the first cascade list.
            int langId = (int)Helpers.Translation.LanguageHelper.GetAppLanguage();
            List<TimeOffTypeModel> allTimeOffTypes = await _db.GetActiveTimeOffTypes();
            TimeOffTypes = allTimeOffTypes.Where(t => t.LangId == langId).ToList();
            PayTypesUI = TimeOffTypes.Select(t => t.PayType).Distinct().ToList();
            // Jobs are loaded after the time-off lists are set.
            await LoadJobs();
        }

        /// <summary>
        /// Stored types are only written to the database here. Bound properties are not touched, so
        /// the ConfigureAwait(false) continuations do not update the UI.
        /// </summary>
        protected override async Task GetRemoteData(params object[] arg)
        {
            try
            {
                ITimeCardServiceClient timeCardService = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
                var config = await _db.GetTechPortalConfigAsync("all");
                // With no saved config, the full online list is fetched and every entry is saved
                // as active. An empty list saves nothing.
                if (config == null)
                {
                    List<TimeOffTypeModel> timeOffTypesOnline = await timeCardService.GetTimeOffTypes().ConfigureAwait(false);
                    if (timeOffTypesOnline.Count > 0)
                    {
                        timeOffTypesOnline.ForEach(el => el.IsActive = true);
                        await _db.SaveAll<TimeOffTypeModel>(timeOffTypesOnline);
                    }
                    return;
                }

                var dataSyncService = DependencyResolutionManager.Resolve<IDataSyncServiceClient>();
                // The last update time is converted to UTC before asking which item types changed
                // since then.
                List<string> itemsToSync = await dataSyncService.CheckItemsToSync(config.LastUpdate.ToUniversalTime()).ConfigureAwait(false);
                if (!itemsToSync.Contains("TimeOffType")) return;

                List<TimeOffTypeModel> timeOffTypes = await timeCardService.GetTimeOffTypes().ConfigureAwait(false);
                if (timeOffTypes.Count <= 0) return;
                foreach (TimeOffTypeModel item in timeOffTypes)
                {
                    item.IsActive = true;
                    // Each type is saved individually, matched on Id.
                    await _db.Save(item, x => x.Id == item.Id);
                }
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        public override void NotifyPropertyChanged(string propertyName)
        {
            // The base notification is raised first. The cascade handlers then run in reason,
            // department, line of business, pay type order.
            base.NotifyPropertyChanged(propertyName);
            if (propertyName == nameof(PunchOutReasonUI))
            {
                punchTimeDefined = false; //note re-set when reason changed so punch time might change too
                // A reason change invalidates the lazily computed punch time, so IsValid is raised
                // to recompute it.
                NotifyPropertyChanged(nameof(IsValid));
            }
            if (propertyName == nameof(DepartmentUI))
                DepartmentOnSelected(DepartmentUI);
            if (propertyName == nameof(LineOfBusinessUI))
                LineOffBusinessOnSelected(LineOfBusinessUI);
            if (propertyName == nameof(PayTypeUI))
                PayTypeOnSelected(PayTypeUI);
        }

        protected override TimeOffTypeModel GetTimeOff()
        {
            // All four selections must match. Returns null when no stored type fits the
            // combination.
            return TimeOffTypes.FirstOrDefault(t => t.PayType == PayTypeUI && t.LineOfBusiness == LineOfBusinessUI && t.Department == DepartmentUI && t.Name == PunchOutReasonUI);
        }

        private void SetPunchOutTimeByDefault()
        {
            // Runs at most once until punchTimeDefined is cleared again.
            if (punchTimeDefined)
                return;
            DateTime date = GetDefaultPunchOutTime();
            PunchDateValue = date.Date;
            PunchOutTimeValue = date.TimeOfDay;
            punchTimeDefined = true;
        }

        private async Task LoadJobs()
        {
            // The query window runs from 14 days before today through today, for this employee.
            List<TechJobModel> jobsClearedFromDb = await _db.GetJobsByDatesRangeAsync(DateTime.Today.AddDays(-14), DateTime.Today, empNo);
            
            // The same list goes to both Jobs and jobsLocal. Jobs can later be narrowed by the job
            // number filter, while jobsLocal keeps the full set to restore from. Jobs are ordered
            // newest assign_date first.
            Jobs =
            jobsLocal = 
                jobsClearedFromDb
                    .Where(JobFilter)
                    .OrderByDescending(x => x.assign_date)
                    .Select(x => new TechJobClearedUiModel
                    {
                        JobNo = x.JobNo
                    })
                    .ToList();
        }

        private void JobNoOnChange(object arg)
        {
            // Input is cut to 9 characters. For example, "1234567890" becomes "123456789".
            var jobPart = arg?.ToString() ?? string.Empty;
            if (jobPart.Length > 9)
                jobPart = jobPart.Substring(0, 9);

            // The full list is restored first, so each keystroke filters from scratch rather than
            // from the previous result.
            Jobs = jobsLocal;
            if (string.IsNullOrEmpty(jobPart))
                return;

            JobNoString = jobPart;
            // Prefix match on the job number's text. For example, "12" keeps 123 and 1200 but
            // drops 312.
            Jobs = Jobs.Where(j => j.JobNo.ToString().StartsWith(jobPart)).ToList();
        }

        private void PayTypeOnSelected(string newValue)
        {
            // The reset calls below set lower levels to null, which re-enters these handlers
            // through NotifyPropertyChanged. This guard stops those nested calls from clearing or
            // refiltering anything further.
            if (String.IsNullOrEmpty(newValue))
                return;
            // Every level below pay type is cleared before the line-of-business list is rebuilt
            // for the new pay type.
            ResetLineOfBusiness();
            ResetDepartment();
            ResetWorkType();
            FilterLinesOfBusiness();
        }

        private void LineOffBusinessOnSelected(string newValue)
        {
            if (String.IsNullOrEmpty(newValue))
                return;
            // Department and reason are cleared, and the department list is rebuilt for the
            // current pay type and line of business.
            ResetDepartment();
            ResetWorkType();
            FilterDepartments();
        }

        void DepartmentOnSelected(string newValue)
        {
            if (String.IsNullOrEmpty(newValue))
                return;
            // Only the reason is cleared, and the reason list is rebuilt for all three selections.
            ResetWorkType();
            FilterWorkTypes();
        }

        private void ResetLineOfBusiness()
        {
            LineOfBusinessUI = null;
        }

        private void FilterLinesOfBusiness()
        {
            // Distinct lines of business among types with the selected pay type.
            List<string> fliteredLinesOfBusiness = TimeOffTypes.Where(t => t.PayType == PayTypeUI).Select(t => t.LineOfBusiness).Distinct().ToList();
            LinesOfBusinessUI = fliteredLinesOfBusiness;
        }

        private void ResetDepartment()
        {
            DepartmentUI = null;
        }

        private void FilterDepartments()
        {
            // Distinct departments for the selected pay type and line of business.
            List<string> filteredDepartments = TimeOffTypes.Where(t => t.PayType == PayTypeUI && t.LineOfBusiness == LineOfBusinessUI).Select(t => t.Department).Distinct().ToList();
            DepartmentsUI = filteredDepartments;
        }

        private void ResetWorkType()
        {
            // Clearing the reason also resets punchTimeDefined through NotifyPropertyChanged.
            PunchOutReasonUI = null;
        }

        private void FilterWorkTypes()
        {
            // Reasons are the Name values of types matching all three selections. These same names
            // are compared against the "Lunch" literal and in GetTimeOff.
            List<string> filteredOutReasons = TimeOffTypes.Where(t => t.PayType == PayTypeUI && t.LineOfBusiness == LineOfBusinessUI && t.Department == DepartmentUI).Select(t => t.Name).Distinct().ToList();
            OutReasonsUI = filteredOutReasons;
        }
    }
}
