/*
 * Shared base for the time card punch-out and punch-in screens. The reason the user picks is kept
 * as translated UI text in PunchOutReasonUI. Almost everything else is derived from it: which
 * fields are visible, titles, the submit caption and which jobs are listed. For that reason its
 * setter re-notifies every dependent property. Subclasses set IsPunchOut and implement Init. The
 * protected helpers load the last clear date, today's last completed non-productive appointment
 * and whether a job is active. SetLastActivityTime combines the first two, and
 * GetDefaultPunchOutTime uses the result for a lunch punch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Helpers.Translation;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal abstract class TimeCardBaseViewModel : TimeCardStateBaseViewModel
    {
        #region Private Fields

        private ICommand _callAppointmentSchedulerCommand;
        private object _selectedJobItem;
        private string _punchOutReasonUi;
        #endregion

        #region Protected Fields

        protected TimeOffAppointmentModel _appointment;
        protected string reasonType;
        /// <summary>
        /// When JobNoString has exactly this many characters, IsJobsListVisible turns false, so
        /// typing a full job number hides the list.
        /// </summary>
        protected const int JobNoLength = 9;
        protected List<TechJobClearedUiModel> jobsLocal;

        protected TimeOffAppointmentModel lastNonProdLTR;
        protected DateTime? LastClearDate;
        protected DateTime lastActivityTime;

        protected bool punchTimeDefined;
        /// <summary>
        /// Only set by SetIfAnyJobIsOnSiteEnRoute; it stops GetDefaultPunchOutTime from backdating
        /// a lunch punch.
        /// </summary>
        protected bool IsAnyJobActive;

        #endregion

        #region Abstract Fields
        protected abstract bool IsPunchOut { get; }
        #endregion

        #region Abstract Methods
        protected abstract Task Init();
        #endregion

        /// <summary>
        /// The Is* checks below compare against the untranslated reason. Only the UI text is
        /// stored, so the getter translates it back each time.
        /// </summary>
        public virtual string PunchOutReason
        {
            get => TimeOffTranslationHelper.TranslateBackTimeOffType(PunchOutReasonUI);
            set => PunchOutReasonUI = TimeOffTranslationHelper.TranslateTimeOffType(value);
        }
        public string SubmitButtonCaption
        {
            get
            {
                // For example, a punch-out with a reason that is not in the time-out-and-in list
                // gives Texts.StartTime. A punch-in with such a reason gives
                // Texts.TimeInPunchSubmitTime.
                var  res = IsPunchOut
                        ? IsTimeOutAndInReason
                        ? Texts.TimeOutPunchSaveCallTime
                        : Texts.StartTime
                        : IsTimeOutAndInReason
                        ? Texts.TimeInPunchSubmitCallTime
                        : Texts.TimeInPunchSubmitTime;

                return res;
            }
        }

        public virtual bool OutReasonsEnabled => true;

        //PunchOut
        private bool IsMeeting => PunchOutReason == "Meeting";
        public virtual bool IsLunch => PunchOutReason == "Lunch";

        public virtual bool IsTraining => PunchOutReason == "Training";
        public virtual bool IsOnCallDrive => PunchOutReason == "On Call Drive Time";
        public virtual bool IsOnCallPhoneCall => PunchOutReason == "On Call Phone Time";
        public virtual bool IsBusinessCall => PunchOutReason == "Business Call";
        /// <summary>
        /// True when the untranslated reason is in PunchOutReasonConsts.PunchTimeOutAndInReasons.
        /// That makes the time editable and switches several titles and the submit caption.
        /// </summary>
        public virtual bool IsTimeOutAndInReason => PunchOutReasonConsts.PunchTimeOutAndInReasons.Contains(PunchOutReason);
        public virtual bool IsMisc => PunchOutReason == "Misc";
        /// <summary>
        /// "Misc" and "Miscellaneous" are checked as separate exact strings. Only "Miscellaneous"
        /// gets its own AdditionalInfoTitle.
        /// </summary>
        public virtual bool IsMiscellaneous => PunchOutReason == "Miscellaneous";

        //Fields visibilities
        public virtual bool IsJobEntryVisible => IsOnCallDrive || IsOnCallPhoneCall;
        public virtual bool TimeEntryEditable => IsTimeOutAndInReason;
        public virtual string PunchOutTimeEntryTitle => IsTimeOutAndInReason ? Texts.TimeOutPunchPhoneCallStart : Texts.StartTime;
        public virtual string PunchInTimeEntryTitle => Texts.TimeInPunchPhoneCallEnd;
        public virtual string PunchDateEntryTitle => IsTimeOutAndInReason ? Texts.TimeOutPunchPhoneCallDate : Texts.StartDate;

        public virtual bool IsAdditionalInfoVisible => IsMeeting || IsTraining || IsMisc || IsMiscellaneous;

        /// <summary>
        /// A null JobNoString gives null != 9, which is true. For an on-call reason the list then
        /// shows, and it hides once a 9-character number is entered.
        /// </summary>
        public virtual bool IsJobsListVisible => (IsOnCallDrive || IsOnCallPhoneCall) && JobNoString?.Length != JobNoLength;

        public virtual string AdditionalInfoTitle
        {
            get
            {
                return IsMeeting
                    ? Texts.TimeOutPunchMeetingReason
                    : IsTraining
                    ? Texts.TimeOutPunchTrainingInfo
                    : IsMiscellaneous
                    ? Texts.TimeOutPunchMiscellaneousComment
                    : Texts.TimeOutPunchInfo;
            }
        }

        private string _jobNoString;

        public virtual string JobNoString
        {
            get => _jobNoString;
            set
            {
                if (string.Equals(_jobNoString, value))
                    return;

                _jobNoString = value;
                // IsValid and IsJobsListVisible both depend on the job number, so they are
                // re-notified along with it.
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(IsJobsListVisible));
                NotifyPropertyChanged(nameof(JobNoString));
            }
        }

        private int? _jobSeqNo;
        /// <summary>
        /// There is no setter; the value changes only through SelectedJobItem.
        /// </summary>
        public virtual int? JobSeqNo => _jobSeqNo;

        /// <summary>
        /// Created on first access. The command parameter is cast to string as the phone number to
        /// dial.
        /// </summary>
        public ICommand CallAppointmentSchedulerCommand => _callAppointmentSchedulerCommand ??
            (_callAppointmentSchedulerCommand = GetThrottledCommand(async phoneNo => await DialHelper.TryDial((string)phoneNo)));

        private TimeOffAppointmentUiModel _appointmentUi;
        public TimeOffAppointmentUiModel Appointment
        {
            get => _appointmentUi;
            set
            {
                if (Equals(_appointmentUi, value))
                    return;

                _appointmentUi = value;
                NotifyPropertyChanged(nameof(IsAppointmentVisible));
                NotifyPropertyChanged(nameof(Appointment));
            }
        }
        public bool IsAppointmentVisible => Appointment != null;

        private DateTime punchDateValue;
        public DateTime PunchDateValue
        {
            get => punchDateValue;
            set
            {
                if (punchDateValue.Equals(value))
                    return;
                punchDateValue = value;
                NotifyPropertyChanged(nameof(PunchDateValue));
            }

        }

        public string PunchOutReasonUI
        {
            get => _punchOutReasonUi;
            set
            {
                if (string.Equals(_punchOutReasonUi, value))
                    return;

                // Clearing the reason while an appointment is attached restores the appointment's
                // reason instead of leaving it empty.
                if (value == null && Appointment != null)
                {
                    InitPunchOutReason();
                    return;
                }

                // Each property derived from the reason is re-notified here. A new
                // reason-dependent property must be added to this list, or its binding will not
                // refresh.
                _punchOutReasonUi = value;
                NotifyPropertyChanged(nameof(PunchOutReason));
                NotifyPropertyChanged(nameof(IsMeeting));
                NotifyPropertyChanged(nameof(IsAdditionalInfoVisible));
                NotifyPropertyChanged(nameof(AdditionalInfoTitle));
                NotifyPropertyChanged(nameof(IsLunch));
                NotifyPropertyChanged(nameof(IsTraining));
                NotifyPropertyChanged(nameof(IsOnCallDrive));
                NotifyPropertyChanged(nameof(IsJobEntryVisible));
                NotifyPropertyChanged(nameof(IsJobsListVisible));
                NotifyPropertyChanged(nameof(IsOnCallPhoneCall));
                NotifyPropertyChanged(nameof(JobListTitle));
                NotifyPropertyChanged(nameof(IsBusinessCall));
                NotifyPropertyChanged(nameof(IsTimeOutAndInReason));
                NotifyPropertyChanged(nameof(SubmitButtonCaption));
                NotifyPropertyChanged(nameof(TimeEntryEditable));
                NotifyPropertyChanged(nameof(PunchOutTimeEntryTitle));
                NotifyPropertyChanged(nameof(PunchDateEntryTitle));
                NotifyPropertyChanged(nameof(IsMisc));
                NotifyPropertyChanged(nameof(IsMiscellaneous));

                NotifyPropertyChanged(nameof(PunchOutReasonUI));
            }
        }

        private string _additionalInfoText;
        public string AdditionalInfoText
        {
            get => _additionalInfoText;
            set
            {
                if (string.Equals(_additionalInfoText, value))
                    return;
                _additionalInfoText = value;
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(CharCount));
                NotifyPropertyChanged(nameof(AdditionalInfoText));
            }
        }

        /// <summary>
        /// For example, 10 characters of text gives "245 symbols left". Null or empty text gives
        /// "255 symbols left".
        /// </summary>
        public virtual string CharCount => $"{(string.IsNullOrEmpty(AdditionalInfoText) ? MaxCharCount : MaxCharCount - AdditionalInfoText.Length)} symbols left";
        public virtual int MaxCharCount => 255;
        public TimeCardsSystem TimeCardsSystem => Configuration.ClientOptions.TimeCardsSystem;
        /// <summary>
        /// The value comes from the base. The JobNoString and AdditionalInfoText setters raise its
        /// change notice.
        /// </summary>
        public override bool IsValid => base.IsValid;

        public object SelectedJobItem
        {
            get => _selectedJobItem;
            set
            {
                // This is a reference comparison, so a different object with the same contents
                // still counts as a change.
                if (_selectedJobItem == value)
                    return;
                _selectedJobItem = value;
                NotifyPropertyChanged(nameof(SelectedJobItem));
                // An item that is not a TechJobClearedUiModel, or null, sets the job number to an
                // empty string and the sequence number to null. For example, a cleared job with
                // JobNo 123456789 sets JobNoString to "123456789".
                JobNoString = (_selectedJobItem as TechJobClearedUiModel)?.JobNo.ToString() ?? string.Empty;
                _jobSeqNo = (_selectedJobItem as TechJobClearedUiModel)?.JobSeqNo;
            }
        }

        /// <summary>
        /// The title follows the same switch as JobFilter: assigned jobs for an on-call phone call,
        /// and today's cleared jobs otherwise.
        /// </summary>
        public string JobListTitle => $"{(IsOnCallPhoneCall ? Texts.TimeOutPunchAssignedJobs : Texts.TimeOutPunchTodaysClearedJobs)}:";

        protected void InitPunchOutReason()
        {
            if (Appointment != null)
            {
                // If the appointment's time-off type cannot be resolved, the current reason is
                // left as it is. Because a null is never passed back to the setter, this cannot
                // loop with it.
                reasonType = AppointmentHelper.ResolveType(Appointment.TimeOffType);
                if (reasonType != null)
                {
                    PunchOutReasonUI = reasonType;
                }
            }
        }

        protected async Task GetLastClearDate()
        {
            var date = await DependencyResolutionManager.Resolve<ITimeCardServiceClient>().GetLastClearedDate(DateTime.Now);
            // A blank reply means no clear date. Otherwise the text is parsed with en-US rules
            // whatever the device culture is.
            LastClearDate = string.IsNullOrWhiteSpace(date) ? (DateTime?)null : Convert.ToDateTime(date, CultureInfo.GetCultureInfo("en-US"));
        }

        protected async Task GetLastNonProdCompletedJob()
        {
            var lastNPJob = await _db.GetLatestCompletedNonProdAppointment(empNo);
            // Kept only if it ended today. A null result also ends as null, because null == Today
            // is false.
            lastNonProdLTR = lastNPJob?.TimeOffEnd.Date == DateTime.Today ? lastNPJob : null;
        }

        protected async Task SetIfAnyJobIsOnSiteEnRoute()
        {
            // This only ever sets the flag to true; it is not cleared here.
            if (await _db.GetActiveJobAsync(App.empNo).ConfigureAwait(false) != null)
                IsAnyJobActive = true;
        }

        /// <summary>
        /// Needs GetLastClearDate and GetLastNonProdCompletedJob to have run first, since it reads
        /// their results.
        /// </summary>
        protected void SetLastActivityTime()
        {
            var lastNonProdDate = DateTime.MinValue;

            if (lastNonProdLTR != null)
            {
                if (lastNonProdLTR.TimeOffEnd != default(DateTime))
                    lastNonProdDate = lastNonProdLTR.TimeOffEnd;
            }

            // When both dates exist, the later one wins. For example, a clear at 10:00 and a
            // non-productive end at 11:30 give 11:30. With neither date, the current time is used.
            if (LastClearDate != null && lastNonProdDate != DateTime.MinValue)
            {
                lastActivityTime = LastClearDate > lastNonProdDate ? (DateTime)LastClearDate : lastNonProdDate;
            }
            else if (LastClearDate != null)
            {
                lastActivityTime = (DateTime)LastClearDate;
            }
            else if (lastNonProdDate != DateTime.MinValue)
            {
                lastActivityTime = lastNonProdDate;
            }
            else
            {
                lastActivityTime = DateTime.Now;
            }

        }

        protected DateTime GetDefaultPunchOutTime()
        {
            var defaultTime = DateTime.Now;
            // MinValue means SetLastActivityTime has not run. Example: a lunch punch with no
            // active job and a last activity of 11:30 defaults to 11:31.
            if (IsLunch && !IsAnyJobActive && lastActivityTime != DateTime.MinValue)
            {
                defaultTime = lastActivityTime.AddMinutes(1);
            }
            return defaultTime;
        }

        /// <summary>
        /// On-call phone calls list jobs whose EmployeeStatus is "Assigned"; every other reason
        /// lists "Cleared" jobs.
        /// </summary>
        protected bool JobFilter(TechJobModel tjModel)
            => IsOnCallPhoneCall ? tjModel.EmployeeStatus.Equals("Assigned") : tjModel.EmployeeStatus.Equals("Cleared");

        /// <summary>
        /// Phone calls sort by assign date. Other reasons sort by clear date, falling back to
        /// assign date when clear_date is null.
        /// </summary>
        protected DateTime OrderFilter(TechJobModel tjModel)
            => IsOnCallPhoneCall ? tjModel.assign_date : tjModel.clear_date ?? tjModel.assign_date;
    }
}
