/*
 * Punch-out screens use this base view model to record a time-off activity, sometimes with a
 * punch-in time to return. It holds the punch-out and punch-in times of day and adds them to
 * PunchDateValue to get absolute moments for checks and for the saved model. PunchOutOnCall runs
 * its checks in a fixed order: a reason must be set, the employee must not be on a job, the moment
 * must be allowed, the times must not overlap other appointments, and any on-call drive time rules
 * must pass. Only then does ExecutePunchOut build the model, either a new one or the scheduled
 * appointment, and store it. Subclasses supply the time-off type and may attach a job number and
 * sub-type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Builders;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal abstract class TimeCardPunchOutBaseViewModel : TimeCardBaseViewModel
    {
        private readonly TimeRecordManager _timeRecordManager;
        private readonly ITimeOffAppointmentModelBuilder _timeOffAppointmentModelBuilder;
        /// <summary>
        /// Holds a time of day only; the date comes from PunchDateValue when a model is built or a
        /// check runs.
        /// </summary>
        private TimeSpan _punchInTimeValue;
        private TimeSpan _punchOutTimeValue;

        public TimeCardPunchOutBaseViewModel()
        {
            _timeRecordManager = new TimeRecordManager();
            _timeOffAppointmentModelBuilder = new TimeOffAppointmentModelBuilder();
        }

        public virtual TimeSpan PunchInTimeValue
        {
            get
            {
                return _punchInTimeValue;
            }
            set
            {
                // An unchanged value returns early, so setting the same time raises no
                // notifications.
                if (TimeSpan.Equals(_punchInTimeValue, value))
                {
                    return;
                }

                _punchInTimeValue = value;
                // Both derived flags read both times, so they are raised again whenever either
                // time changes.
                NotifyPropertyChanged(nameof(IsOvernightActivity));
                NotifyPropertyChanged(nameof(IsPunchOutTimeEqualsPunchIn));
                NotifyPropertyChanged(nameof(PunchInTimeValue));
            }
        }

        public virtual TimeSpan PunchOutTimeValue
        {
            get
            {
                return _punchOutTimeValue;
            }
            set
            {
                if (TimeSpan.Equals(_punchOutTimeValue, value))
                {
                    return;
                }

                _punchOutTimeValue = value;
                NotifyPropertyChanged(nameof(IsOvernightActivity));
                NotifyPropertyChanged(nameof(IsPunchOutTimeEqualsPunchIn));
                NotifyPropertyChanged(nameof(PunchOutTimeValue));
            }
        }

        public bool IsOvernightActivity
        {
            get
            {
                // Whole minutes are compared and seconds are truncated, e.g. out 22:00 (1320) and
                // in 06:00 (360) gives 360 < 1320, so the activity is overnight. It is always
                // false when the reason has no punch-in part.
                return IsTimeOutAndInReason && (int)PunchInTimeValue.TotalMinutes < (int)PunchOutTimeValue.TotalMinutes;
            }
        }

        public bool IsPunchOutTimeEqualsPunchIn
        {
            // Like the overnight flag, this is false whenever the reason has no punch-in part.
            get => IsTimeOutAndInReason && TimeRecordHelper.IsAppointmentStartedWithinTheSameMinute(PunchOutTimeValue, PunchInTimeValue);
        }

        protected override bool IsPunchOut
        {
            get
            {
                return true;
            }
        }

        protected async Task PunchOutOnCall()
        {
            // The assignment inside the next check fills this; a positive value is the job that
            // blocks the punch.
            int associatedJobNumber = 0;
            if (string.IsNullOrWhiteSpace(PunchOutReason))
            {
                await PopupService.ShowAlert(Texts.TimeOutReasonCannotBeEmpty);
                return;
            }

            // Time-off reasons are refused while the employee is en route to or on site at a job,
            // and the blocking job number is shown in the alert.
            if ((associatedJobNumber = await JobStatusHelper.TimeOffValidationToOnSiteJobsAsync(App.DataClient, PunchOutReason, App.empNo)) > 0)
            {
                string additionalInfo = string.Format(Texts.TimeOutPunchYouAreEnRouteOrOnSite, associatedJobNumber);
                await PopupService.ShowAlert(Texts.TimeOutPunchJobInProgress, additionalInfo + " " + Texts.TimeOutPunchCannotPunchNonProdTimeWhileOnJob);
                return;
            }

            // Each failing check shows its alert and stops the method, so nothing is stored unless
            // every earlier check passed.
            if (!await SubmitActivityAllowedForTimeAsync())
            {
                await PopupService.ShowAlert(Texts.ActivityIsNotAllowedInLessThan60Seconds);
                return;
            }

            // The punch-in time is passed only when the reason has one; otherwise null is passed
            // in its place.
            if (await _timeRecordManager.IsAppointmentStartTimeOverlappingWithOthers(empNo, PunchOutTimeValue, IsTimeOutAndInReason ? PunchInTimeValue : (TimeSpan?)null))
            {
                await PopupService.ShowAlert(Texts.PunchOutPunchInAppointmentOverlapsWithOthers);
                return;
            }

            // This check shows its own dialogs, so no alert is raised here.
            if (!await IsOnCallDriveTimeValid())
            {
                return;
            }

            // The screen navigates back only on success; on failure the user stays where they are.
            if (await ExecutePunchOut())
            {
                await BackAsync();
            }
        }

        protected async Task<bool> ExecutePunchOut()
        {
            IsBusy = true;
            bool success = true;
            // A null Appointment means an ad hoc punch, so a new model is built. Otherwise the
            // scheduled appointment is updated in place and returned.
            TimeOffAppointmentModel model = Appointment == null ? PrepareAppointment() : PrepareScheduledTimeOff();
            // Records that a subclass treats as part-time are only saved locally and always count
            // as success. All others go through TimeRecordManager, where an offline result also
            // counts as success.
            if (IsPartTimeRecord(model.TimeOffType))
            {
                await StorageClient.Save(model);
            }
            else
            {
                success = TpApiResponseHelper.IsSuccessOrOfflineMode(await _timeRecordManager.StartTimeRecordAsync(model));
            }

            IsBusy = false;
            return success;
        }

        protected TimeOffAppointmentModel PrepareScheduledTimeOff()
        {
            Appointment.BranchNo = App.empBranchNo;
            Appointment.EmpId = App.Tech.emp_id;
            Appointment.EmpNo = App.Tech.emp_no;
            // The time of day is added to the selected date, e.g. the date plus 08:30 gives 08:30
            // on that day.
            Appointment.TimeOffStart = PunchDateValue + PunchOutTimeValue;
            // Sets the state to 1, the same value the appointment punch-in screen checks for when
            // leaving.
            Appointment.TimeOffState = 1;
            Appointment.Comments = AdditionalInfoText;
            return Appointment;
        }

        protected TimeOffAppointmentModel PrepareAppointment()
        {
            var timeOff = GetTimeOff();
            // If the subclass finds no time-off type, the fixed fallbacks 30 and 99 are used and
            // the item is kept out of the job list.
            int duration = timeOff?.Duration ?? 30;
            int timeOffType = timeOff?.Id ?? 99;
            bool isVisibleInJobList = timeOff?.IsVisibleInJobList ?? false;
            return _timeOffAppointmentModelBuilder
                .Build(
                    PunchOutReason,
                    AdditionalInfoText,
                    PunchDateValue + PunchOutTimeValue,
                    PunchDateValue + PunchInTimeValue,
                    duration,
                    timeOffType,
                    isVisibleInJobList,
                    GetTimeoffSubTypeId(),
                    GetAssociatedJobNumber(),
                    GetAssociatedJobSeqNo());
        }

        /// <summary>
        /// Each subclass maps the chosen reason to a time-off type; a null result triggers the
        /// fallbacks in PrepareAppointment.
        /// </summary>
        protected abstract TimeOffTypeModel GetTimeOff();

        /// <summary>
        /// These defaults feed the builder; a subclass overrides them when a punch is tied to a
        /// job.
        /// </summary>
        protected virtual int GetAssociatedJobNumber()
        {
            return 0;
        }

        protected virtual int? GetAssociatedJobSeqNo()
        {
            return null;
        }

        protected virtual int GetTimeoffSubTypeId()
        {
            return 0;
        }

        protected virtual string GetAdditionalInformatio()
        {
            return string.Empty;
        }

        protected virtual bool IsPartTimeRecord(string timeRecordReason)
        {
            return false;
        }

        /// <summary>
        /// Applies only to on-call drive time with a job number entered; any other punch is valid.
        /// A job outside the current pay period needs the user to confirm. A job that already has
        /// on-call drive time is refused even after confirmation.
        /// </summary>
        private async Task<bool> IsOnCallDriveTimeValid()
        {
            var isValid = true;
            if (IsOnCallDrive && !string.IsNullOrWhiteSpace(JobNoString))
            {
                // Job text that cannot be parsed becomes 0 and is then checked like any other
                // number.
                int jobNo = int.TryParse(JobNoString, out var jobNumber) ? jobNumber : 0;

                if (!await IsJobFromCurrentPayPeriod(jobNo))
                {
                    var selection = await DependencyService.Get<IPopupServiceEx>().ShowDialog(Texts.NotificationsJobWasWorkedInPrevPayPeriod, Texts.ButtonConfirm, Texts.ButtonCancel);
                    isValid = selection == true;
                }

                if (await JobHasAlreadyOnCallDriveTime(jobNo))
                {
                    await PopupService.ShowAlert(string.Format(Texts.NotificationsJobAlreadyHasAnOnCallDriveTimeAssigned, jobNo));
                    isValid = false;
                }
            }

            return isValid;
        }

        private async Task<bool> IsJobFromCurrentPayPeriod(int jobNo)
        {
            // The current period starts the day after the previous period's date, e.g. a previous
            // period ending on day 14 gives a start on day 15.
            var currentPayPeriodStart = App.Tech.PreviousPayPerid.AddDays(1);
            // True only when a local job with this number has a clear date from that start through
            // CurrentPayPerid inclusive, compared by date alone. Jobs with no clear date never
            // match.
            return (await _db.Get<TechJobModel>(j => j.JobNo == jobNo, false)).FirstOrDefault(
                j => j.clear_date?.Date >= currentPayPeriodStart.Date && j.clear_date?.Date <= App.Tech.CurrentPayPerid.Date) != null;
        }

        private async Task<bool> JobHasAlreadyOnCallDriveTime(int jobNo)
        {
            // Matches on the literal type text, so a stored TimeOffType matches only when it
            // equals this string exactly.
            return await _db.FirstOrDefault<TimeOffAppointmentModel>(t => t.AssociatedJobNumber == jobNo && t.TimeOffType == "On Call Drive Time") != null;
        }

        private async Task<bool> SubmitActivityAllowedForTimeAsync()
        {
            // With an out-and-in reason, both the punch-out and punch-in moments must be allowed.
            // The && skips the punch-in check once the punch-out check fails.
            return IsTimeOutAndInReason
                ? await JobStatusHelper.SubmitActivityAllowedForTimeAsync(PunchDateValue.Date + PunchOutTimeValue, App.empNo, StorageClient) && await JobStatusHelper.SubmitActivityAllowedForTimeAsync(PunchDateValue.Date + PunchInTimeValue, App.empNo, StorageClient)
                : await JobStatusHelper.SubmitActivityAllowedForTimeAsync(PunchDateValue.Date + PunchOutTimeValue, App.empNo, StorageClient);
        }
    }
}
