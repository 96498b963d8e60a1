/*
 * Sends time-off appointments to the time record service, keeps their local copies in the SQLite
 * store, and opens the matching punch or appointment page. The send methods all go through
 * SendAppointmentToService, which stamps branch and employee data, posts the record, and on
 * failure moves the appointment's EntityStatus one step down a retry ladder timed from
 * FirstSendTime. SendAppointment then decides from the response whether to save the appointment,
 * drop it, or hand it to the error popup handler. Overlap checks compare only times of day against
 * today's completed or started appointments. Page navigation is posted to the main thread and is
 * not awaited, so the calling task finishes before the page appears.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.TimeCard;
using Xamarin.Forms;
using static TelnoTor.Mobile.MelleMex.Helpers.DateTimeHelper;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class TimeRecordManager : ITimeRecordManager
    {
        private readonly ITimeRecordDataServiceClient _timeRecordClient;
        private readonly IAppointmentErrorPopupHandler _appointmentErrorPopupHandler;

        #region Private Getters

        /// <summary>
        /// Read from App on every access, so both getters follow whatever data client and view
        /// model App holds at that moment.
        /// </summary>
        private Data.SQLiteClient _db => App.DataClient;
        private ViewModels.BaseViewModel _navigation => App.CurrentViewModel;

        #endregion Private Getters

        #region Constructor

        /// <summary>
        /// Both collaborators are resolved once here, so the manager keeps the instances registered
        /// when it was built.
        /// </summary>
        public TimeRecordManager()
        {
            _timeRecordClient = DependencyResolutionManager.Resolve<ITimeRecordDataServiceClient>();
            _appointmentErrorPopupHandler = DependencyResolutionManager.Resolve<IAppointmentErrorPopupHandler>();
        }

        #endregion Constructor

        #region Public Methods

        #region Page Navigation

        /// <summary>
        /// A started appointment wins over everything else; with none, the newest active
        /// appointment opens the time-in page; otherwise the time-out page, in its As400 variant
        /// when the client is configured for that system.
        /// </summary>
        public async Task OpenTimeRecordPageAsync()
        {
            var activeAppointment = await GetStartedAppointmentAsync().ConfigureAwait(false);

            if (activeAppointment != null)
            {
                await OpenAppointmentTimeRecordPageAsync(AutoMapper.Map<TimeOffAppointmentUiModel>(activeAppointment)).ConfigureAwait(false);
                return;
            }

            var activePunch = await GetActivePunchesAsync().ConfigureAwait(false);

            if (activePunch != null)
            {
                // After ConfigureAwait(false) the code may run off the UI thread, so navigation is
                // posted to the main thread; the posted work is not awaited here.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _navigation.ShowViewModelAsync<TimeInPunchViewModel>(activePunch);
                });
            }
            else if (Configuration.ClientOptions.TimeCardsSystem == BusinessObjects.Enums.TimeCardsSystem.As400)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _navigation.ShowViewModelAsync<TimeOutPunchAs400ViewModel>();
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _navigation.ShowViewModelAsync<TimeOutPunchViewModel>();
                });
            }
        }

        /// <summary>
        /// The choice between pages rests on whether any active appointment exists, not on the
        /// appointment passed in; that argument only picks the close action name and travels to the
        /// page.
        /// </summary>
        public async Task OpenAppointmentTimeRecordPageAsync(TimeOffAppointmentUiModel appointment)
        {
            var activeAppointment = await GetActivePunchesAsync().ConfigureAwait(false);

            if (activeAppointment != null)
            {
                // A null appointment makes the comparison false, so it gets "Appointment In
                // Previous".
                string onCloseActionName = appointment?.AppointmentState == BusinessObjects.Enums.ETimeOffAppointmentState.StartAppointment ? "Appointment In" : "Appointment In Previous";
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _navigation.ShowViewModelAsync<TimeInPunchAppointmentViewModel>(_navigation.GetOnClosePageAction(onCloseActionName, null), appointment);
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _navigation.ShowViewModelAsync<TimeOutPunchAppointmentViewModel>(_navigation.GetOnClosePageAction("Appointment Out", null), appointment);
                });
            }
        }

        #endregion Page Navigation

        #region SendAppointments

        /// <summary>
        /// FirstSendTime is reset on every call, so the retry thresholds in CheckTimeRetry count
        /// from this latest send, while ResendFailedAppointment keeps the earlier value.
        /// </summary>
        public async Task<BusinessObjects.TpApiResponse> SendAppointment(TimeOffAppointmentModel appointment, bool retry = false)
        {
            appointment.FirstSendTime = DateTime.Now;
            var response = await SendAppointmentToService(appointment, retry).ConfigureAwait(false);
            // The status is read after the send because SetResendStatuses may have just moved it
            // to SynchronizedWithError.
            if (appointment.EntityStatus == Models.Enums.EntityStatus.SynchronizedWithError)
            {
                _appointmentErrorPopupHandler.Handle(appointment, response);
            }

            // When the server no longer has the time off, a synchronized message entity is stored
            // for display and the local appointment row is deleted instead of saved.
            if (Helpers.TpApiResponseHelper.IsErrorExist(response, BusinessObjects.Enums.TpApiError.TimeOffDoesNotExist))
            {
                var localEntity = new Models.LocallyStoredEntity(Models.Enums.EntityStatus.Synchronized)
                {
                    Message = $"{appointment.TimeOffType}: {Resources.Texts.TimeOffWasRemovedPopupMessage}",
                    TimeStamp = DateTime.Now
                };
                await _db.Save(localEntity).ConfigureAwait(false);
                await _db.Delete<TimeOffAppointmentModel>(appointment.Id).ConfigureAwait(false);
            }
            else if (Helpers.TpApiResponseHelper.IsSuccessOrOfflineMode(response))
            {
                await _db.Save(appointment).ConfigureAwait(false);
            }

            return response;
        }

        /// <summary>
        /// Returns just the Success flag; saving is left to the caller, ResendFailedAppointment.
        /// </summary>
        private async Task<bool> ResendAppointment(TimeOffAppointmentModel appointment, bool retry = false)
        {
            var response = await SendAppointmentToService(appointment, retry).ConfigureAwait(false);

            return response.Success;
        }

        private async Task<BusinessObjects.TpApiResponse<BusinessObjects.TimeOffAppointment>> SendAppointmentToService(TimeOffAppointmentModel appointment, bool retry = false)
        {
            // An empty or missing technician id is sent as "0".
            appointment.BranchNo = App.empBranchNo;
            appointment.EmpId = string.IsNullOrEmpty(App.Tech?.emp_id) ? "0" : App.Tech?.emp_id;
            // SpecifyKind only relabels the kind as UTC and keeps the clock value, so a local
            // 14:00 is sent as 14:00 UTC.
            appointment.TimeOffStart = DateTime.SpecifyKind(appointment.TimeOffStart, DateTimeKind.Utc);
            appointment.TimeOffEnd = DateTime.SpecifyKind(appointment.TimeOffEnd, DateTimeKind.Utc);

            var result = await _timeRecordClient.UpsertTimeRecord(appointment).ConfigureAwait(false);

            if (!result.Success)
            {
                SetResendStatuses(appointment);
            }

            // The toast is skipped on retries and once the appointment has reached
            // SynchronizedWithError, where the error popup is shown instead.
            if (!retry && appointment.EntityStatus != Models.Enums.EntityStatus.SynchronizedWithError)
            {
                ShowToast(result.Success);
            }

            return result;
        }

        public async Task<BusinessObjects.TpApiResponse> StartTimeRecordAsync(TimeOffAppointmentModel appointment)
        {
            return await SendAppointment(appointment).ConfigureAwait(false);
        }

        /// <summary>
        /// Seconds are dropped, so a call at 14:37:52 starts the appointment at 14:37:00.
        /// </summary>
        public async Task StartByCurrentTimeAsync(TimeOffAppointmentModel appointment)
        {
            var now = DateTime.Now;
            appointment.TimeOffStart = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
            appointment.TimeOffState = (byte)BusinessObjects.Enums.ETimeOffAppointmentState.StartAppointment;

            // With a schedule of 08:00 to 09:30 the length is 1:30, so a 14:37 start gives an end
            // of 16:07; without both scheduled times TimeOffEnd keeps its previous value.
            if (appointment.ScheduledTimeStart != null && appointment.ScheduledTimeEnd != null)
            {
                var length = appointment.ScheduledTimeEnd - appointment.ScheduledTimeStart;
                appointment.TimeOffEnd = appointment.TimeOffStart + length.Value;
            }
            await SendAppointment(appointment).ConfigureAwait(false);
        }

        /// <summary>
        /// The checks run in order and each failure shows its alert and returns false before
        /// anything is changed: same-minute start, activity timing for the employee, then overlap
        /// with already ended appointments.
        /// </summary>
        public async Task<bool> EndTimeRecordByTimeAsync(TimeOffAppointmentModel appointment, DateTime endDateTime)
        {
            if(appointment == null)
            {
                return false;
            }

            // ON-1640
            if (Helpers.TimeRecordHelper.IsAppointmentStartedWithinTheSameMinute(appointment.TimeOffStart, endDateTime))
            {
                await CrossPlatformServices.PopupService.ShowAlert(Resources.Texts.TimeInPunchCannotChangeStatesTwiceWithinMinute);
                return false;
            }

            if (!await Helpers.JobStatusHelper.SubmitActivityAllowedForTimeAsync(endDateTime, App.empNo, _db))
            {
                await CrossPlatformServices.PopupService.ShowAlert(Resources.Texts.ActivityIsNotAllowedInLessThan60Seconds);
                return false;
            }

            if (await IsAppointmentEndTimeOverlappingWithOthers(App.empNo, endDateTime.TimeOfDay))
            {
                await CrossPlatformServices.PopupService.ShowAlert(Resources.Texts.PunchOutPunchInAppointmentOverlapsWithOthers);
                return false;
            }

            // End time and state are set on the passed object only after every check passes.
            appointment.TimeOffEnd = endDateTime;
            appointment.TimeOffState = (byte)BusinessObjects.Enums.ETimeOffAppointmentState.EndAppointment;
            
            var isSuccess = true;
            // "Parts" appointments are only saved locally and always report success.
            if (appointment.TimeOffType != "Parts")
            {
                var response = await SendAppointment(appointment).ConfigureAwait(false);
                isSuccess = Helpers.TpApiResponseHelper.IsSuccessOrOfflineMode(response);
            }
            else
            {
                await _db.Save(appointment).ConfigureAwait(false);
            }

            return isSuccess;
        }

        /// <summary>
        /// The full seconds of the current time are passed on, unlike the start path which
        /// truncates them.
        /// </summary>
        public async Task EndByCurrentTimeAsync(TimeOffAppointmentModel appointment)
        {
            var now = DateTime.Now;

            await EndTimeRecordByTimeAsync(appointment, now).ConfigureAwait(false);
        }

        /// <summary>
        /// A skip becomes a zero-length record: start and end both become the value ToMidnight
        /// returns for the start, while the real times are kept in the scheduled fields.
        /// </summary>
        public async Task SkipAppointmentAsync(TimeOffAppointmentModel appointment)
        {
            appointment.TimeOffState = (byte)BusinessObjects.Enums.ETimeOffAppointmentState.SkippedAppointment;
            // Missing or non-positive scheduled times are filled from the start's time of day and
            // the current time of day, before the start is moved.
            if(!appointment.ScheduledTimeStart.HasValue || appointment.ScheduledTimeStart <= TimeSpan.Zero)
            {
                appointment.ScheduledTimeStart = appointment.TimeOffStart.TimeOfDay;
            }
            if (!appointment.ScheduledTimeEnd.HasValue || appointment.ScheduledTimeEnd <= TimeSpan.Zero)
            {
                appointment.ScheduledTimeEnd = DateTime.Now.TimeOfDay;
            }
            appointment.TimeOffStart = appointment.TimeOffStart.ToMidnight();
            appointment.TimeOffEnd = appointment.TimeOffStart;

            await SendAppointment(appointment).ConfigureAwait(false);
        }

        #endregion SendAppointments

        #region Appointments Management

        /// <summary>
        /// Matches only the StartAppointment state and the current App employee, returning the
        /// first hit or null.
        /// </summary>
        public Task<TimeOffAppointmentModel> GetStartedAppointmentAsync()
        {
            return _db.FirstOrDefault<TimeOffAppointmentModel>(x => (BusinessObjects.Enums.ETimeOffAppointmentState)x.TimeOffState == BusinessObjects.Enums.ETimeOffAppointmentState.StartAppointment
                                                                    && x.EmpNo == App.empNo);
        }

        /// <summary>
        /// The appointment is saved whatever the outcome, so the status change made by
        /// SetResendStatuses persists between attempts.
        /// </summary>
        public async Task<bool> ResendFailedAppointment(TimeOffAppointmentModel appointment)
        {
            bool resendStatus = await ResendAppointment(appointment, true).ConfigureAwait(false);
            await _db.Save(appointment).ConfigureAwait(false);
            return resendStatus;
        }

        /// <summary>
        /// Bounds are inclusive and only times of day are compared: with an existing 09:00 to
        /// 10:00, a start of 10:00 counts as overlapping. With an end given, either point falling
        /// inside an existing range is enough.
        /// </summary>
        public async Task<bool> IsAppointmentStartTimeOverlappingWithOthers(int empNo, TimeSpan timeOffStart, TimeSpan? timeOffEnd = null)
        {
            var allAppointmentsInDb = await _db.GetTodayCompletedOrStartedAppointmentsAsync(empNo).ConfigureAwait(false);

            return !timeOffEnd.HasValue
                ? allAppointmentsInDb.Any(a => timeOffStart >= a.TimeOffStart.TimeOfDay && timeOffStart <= a.TimeOffEnd.TimeOfDay)
                : allAppointmentsInDb.Any(a => timeOffStart >= a.TimeOffStart.TimeOfDay && timeOffStart <= a.TimeOffEnd.TimeOfDay
                                               || timeOffEnd >= a.TimeOffStart.TimeOfDay && timeOffEnd <= a.TimeOffEnd.TimeOfDay);
        }

        /// <summary>
        /// Only appointments in the EndAppointment state are checked, so a started appointment does
        /// not block its own end; bounds are inclusive.
        /// </summary>
        public async Task<bool> IsAppointmentEndTimeOverlappingWithOthers(int empNo, TimeSpan timeOffEnd)
        {
            var allAppointmentsInDb = await _db.GetTodayCompletedOrStartedAppointmentsAsync(empNo).ConfigureAwait(false);
            return allAppointmentsInDb
                .Where(a => a.TimeOffState == (byte)BusinessObjects.Enums.ETimeOffAppointmentState.EndAppointment)
                .Any(a => timeOffEnd >= a.TimeOffStart.TimeOfDay && timeOffEnd <= a.TimeOffEnd.TimeOfDay);
        }

        /// <summary>
        /// Returns the active appointment with the latest TimeOffStart, or null when there is none.
        /// </summary>
        private async Task<TimeOffAppointmentModel> GetActivePunchesAsync()
        {
            var activeAppointments = await _db.GetActiveAppointments(App.empNo).ConfigureAwait(false);

            return activeAppointments.Any()
                ? activeAppointments.OrderByDescending(el => el.TimeOffStart).FirstOrDefault()
                : null;
        }

        #endregion Appointments Management

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Moves a failed appointment one step: Synchronized or New become Pending at once, then
        /// Pending, PendingRemains2Attempts and PendingRemains1Attempt advance only once their time
        /// threshold has passed, ending at SynchronizedWithError. Other statuses are left as they
        /// are.
        /// </summary>
        private void SetResendStatuses(TimeOffAppointmentModel appointment)
        {
            switch (appointment.EntityStatus)
            {
                case Models.Enums.EntityStatus.Synchronized:
                    appointment.EntityStatus = Models.Enums.EntityStatus.Pending;
                    break;

                case Models.Enums.EntityStatus.New:
                    appointment.EntityStatus = Models.Enums.EntityStatus.Pending;
                    break;

                case Models.Enums.EntityStatus.Pending:
                    if (CheckTimeRetry(appointment))
                        appointment.EntityStatus = Models.Enums.EntityStatus.PendingRemains2Attempts;
                    break;

                case Models.Enums.EntityStatus.PendingRemains2Attempts:
                    if (CheckTimeRetry(appointment))
                        appointment.EntityStatus = Models.Enums.EntityStatus.PendingRemains1Attempt;
                    break;

                case Models.Enums.EntityStatus.PendingRemains1Attempt:
                    if (CheckTimeRetry(appointment))
                        appointment.EntityStatus = Models.Enums.EntityStatus.SynchronizedWithError;
                    break;
            }
        }

        private void ShowToast(bool success)
        {
            CrossPlatformServices.PopupService.ShowToast(success
                        ? Helper.NotificationMessages.GetSuccessNotification(typeof(TimeOffAppointmentModel))
                        : Helper.NotificationMessages.GetPendingNotification(typeof(TimeOffAppointmentModel)));
        }

        /// <summary>
        /// The three thresholds are minutes counted from FirstSendTime, one for each pending step;
        /// with First at 5 and a send at 10:00, a failure at 10:06 lets Pending advance but one at
        /// 10:04 does not. Other statuses fall back to the Third threshold.
        /// </summary>
        private bool CheckTimeRetry(TimeOffAppointmentModel model)
        {
            // The thresholds are looked up by the model's full type name.
            var result = Configuration.GetLocalEntityTime(model.GetType().ToString());

            switch (model.EntityStatus)
            {
                case Models.Enums.EntityStatus.Pending:
                    return DateTime.Now > model.FirstSendTime.AddMinutes(result.First);

                case Models.Enums.EntityStatus.PendingRemains2Attempts:
                    return DateTime.Now > model.FirstSendTime.AddMinutes(result.Second);

                case Models.Enums.EntityStatus.PendingRemains1Attempt:
                    return DateTime.Now > model.FirstSendTime.AddMinutes(result.Third);

                default:
                    return DateTime.Now > model.FirstSendTime.AddMinutes(result.Third);
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Does nothing unless appointments are shown in the job list; cancellation is checked
        /// after each remote call and after saving.
        /// </summary>
        public async Task SyncAppointmentsInJobList(int empNo, DateTime fromDate, DateTime toDate, Models.Enums.DateFilterType filter, bool isShowingAppointmentsInJobList, System.Threading.CancellationToken token)
        {
            if (!isShowingAppointmentsInJobList)
            {
                return;
            }

            var miscService = DependencyResolutionManager.Resolve<IMiscServiceClient>(token);
            var appointmentsInDateFilter = await miscService.GetTimeOffAppointmentsByDateRange(fromDate, toDate).ConfigureAwait(false);
            token.ThrowIfCancellationRequested();

            // For the Today filter an appointment started on an earlier day would fall outside the
            // range, so it is fetched separately and added.
            if (filter == Models.Enums.DateFilterType.Today)
            {
                var activeAppointment = await GetStartedAppointmentAsync().ConfigureAwait(false);

                // With no started appointment the lifted comparison is false and this block is
                // skipped.
                if (activeAppointment?.TimeOffStart.Date < fromDate.Date)
                {
                    var activeFromActiveAppointmentDateToToday = await miscService.GetTimeOffAppointmentsByDateRange(activeAppointment.TimeOffStart.Date, fromDate).ConfigureAwait(false);
                    // The earlier appointment is matched by ServerId; if the server returns no
                    // match, nothing is added.
                    var activeAppointmentStartedEarlier = activeFromActiveAppointmentDateToToday.FirstOrDefault(x => x.ServerId == activeAppointment.ServerId);
                    token.ThrowIfCancellationRequested();

                    if (activeAppointmentStartedEarlier != null)
                    {
                        appointmentsInDateFilter.Add(activeAppointmentStartedEarlier);
                    }
                }
            }

            // An empty result skips SaveAll entirely, so local rows for the range stay as they
            // were.
            if (appointmentsInDateFilter.Any())
            {
                await _db.SaveAll(appointmentsInDateFilter, empNo, fromDate, toDate).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
            }
        }
    }
}
