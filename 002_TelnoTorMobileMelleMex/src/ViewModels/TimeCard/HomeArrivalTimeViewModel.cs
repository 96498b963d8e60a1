/*
 * Lets the user report up to two home-arrival times for a day and submit them through the
 * time-card service. On construction the date is set to today and GetSyncedData is called. The
 * remote-data hook loads the reported times for ArrivalDate, then on the main thread stores them
 * and builds a UI model for the first entry, plus a second one when the day already has two. Each
 * model's CanBeSavedChanged event re-raises CanBeSaved and clears the saved flag. Saving submits
 * the first entry, then the second if it is shown, shows the result and navigates back; leaving
 * with unsaved edits asks for confirmation.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AutoMapper;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal class HomeArrivalTimeViewModel : TimeCardStateBaseViewModel
    {
        /// <summary>
        /// Set once a save pass finishes without throwing, and cleared whenever an entry's
        /// savability changes; it lets the back button skip the unsaved-data prompt.
        /// </summary>
        private bool isSaved;
        private DateTime arrivalDate;
        /// <summary>
        /// Holds every record returned for the loaded date, plus records appended locally after
        /// each submit; SelectedArrivalTimes filters it by day.
        /// </summary>
        List<HomeArrivalTime> reportedTimes;
        private HomeArrivalTimeUiModel firstArrivalTime;
        private HomeArrivalTimeUiModel secondArrivalTime;
        private bool isSecondArriveVisible;

        public DateTime ArrivalDate
        {
            get { return arrivalDate; }
            set
            {
                // Assigning the same date again returns early, so no dependent notifications are
                // raised.
                if (DateTime.Equals(arrivalDate, value))
                {
                    return;
                }

                arrivalDate = value;
                // ArrivalDateString and SelectedArrivalTimes are computed from the date, so they
                // are notified along with it.
                NotifyPropertyChanged(nameof(ArrivalDateString));
                NotifyPropertyChanged(nameof(SelectedArrivalTimes));
                NotifyPropertyChanged(nameof(ArrivalDate));
            }
        }

        public string ArrivalDateString => TimeHelper.FormatDateValue(ArrivalDate);

        public bool IsStatusMessageVisible => !string.IsNullOrWhiteSpace(StatusMessage);

        /// <summary>
        /// The second entry only counts while it is shown, so edits in a hidden second model do not
        /// block leaving.
        /// </summary>
        public bool IsEdited =>
            (FirstArrivalTime?.IsEdited ?? false)
            || (IsSecondArriveVisible && (SecondArrivalTime?.IsEdited ?? false));

        /// <summary>
        /// Navigation back happens whatever the save result, because SaveTimeScreen reports
        /// failures itself and does not throw.
        /// </summary>
        public ICommand SaveTimeCommand => GetThrottledCommand(async () =>
        {
            await SaveTimeScreen();
            await BackAsync();
        });

        /// <summary>
        /// Returns the service result, or null when any step throws; the exception is reported and
        /// swallowed, and callers treat null as failure through GetValueOrDefault.
        /// </summary>
        private async Task<bool?> SaveTime(HomeArrivalTimeUiModel timeRecordEntry)
        {
            var typedOffsetValue = timeRecordEntry.ArrivalTime;
            var oldOffsetValue = timeRecordEntry.OldTime;
            int oldPsdValue = timeRecordEntry.PersonalStop;

            // An entry counts as an edit when it carries an earlier time loaded from the server; a
            // new entry has OldTime null.
            bool isedited = oldOffsetValue != null;

            try
            {
                var timeCardService = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
                // Declined entries are still submitted, but marked inactive.
                var isActive = !timeRecordEntry.IsDeclined;
                // Seconds are dropped: only hours and minutes of the typed offset are kept on the
                // date chosen in the entry.
                var date = timeRecordEntry.ArrivalDate;
                var timeToSave = new DateTime(date.Year, date.Month, date.Day, typedOffsetValue.Hours, typedOffsetValue.Minutes, 0);
                // The same value is sent as both the arrival time and the driving start time,
                // together with the entry's personal stop duration.
                var isSaved = await timeCardService.SubmitHomeArrivalTime(timeToSave, timeToSave, oldPsdValue, isedited, oldOffsetValue, isActive);
                // The record is added to the existing list in place, which does not go through the
                // ReportedTimes setter, so StatusMessage and SelectedArrivalTimes are not
                // re-notified.
                this.ReportedTimes?.Add(new HomeArrivalTime() { ReportDate = timeToSave.Date, ArrivalTime = timeToSave, IsActive = isActive, DrivingStartTime = timeToSave, PersonalStopDuration = oldPsdValue });

                var submitedDate = timeToSave.Date;
                // Only a submission for the previous work date updates the technician's last
                // home-arrival report date and persists the technician.
                if (submitedDate == TimeHelper.PreviousWorkDate.Date)
                {
                    App.Tech.LastHomeArrivalReportDate = submitedDate;
                    await App.UpdateTech(App.Tech);
                }

                return isSaved;
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }

            return null;
        }

        /// <summary>
        /// Shows an empty second entry; its can-execute is false once a second entry is visible.
        /// </summary>
        public ICommand AddTimeCommand => GetThrottledCommand(
            () =>
            {
                if (!IsSecondArriveVisible)
                {
                    AddSecondArrivalTime(null);
                    IsSecondArriveVisible = true;
                }
            }, () =>
            {
                return !IsSecondArriveVisible;
            });

        /// <summary>
        /// Asks for confirmation; only a yes answer hides the second entry and drops its model.
        /// </summary>
        public ICommand RemoveTimeCommand => GetThrottledCommand(async () =>
        {
            bool isRemove = IsSecondArriveVisible;
            if (isRemove)
            {
                isRemove = await PopupService.ShowDialogYesNo(Texts.ArriveAtHomeDeleteAdditionalTime);
            }

            if (isRemove)
            {
                IsSecondArriveVisible = false;
                SecondArrivalTime = null;
            }
        }, () =>
        {
            return IsSecondArriveVisible;
        });

        /// <summary>
        /// The first entry must exist and be savable, while a missing second entry does not block
        /// saving; the reference check stops both slots from holding the same model.
        /// </summary>
        public bool CanBeSaved => (FirstArrivalTime?.CanBeSaved ?? false)
            && (SecondArrivalTime?.CanBeSaved ?? true)
            && FirstArrivalTime != SecondArrivalTime;

        public List<HomeArrivalTime> ReportedTimes
        {
            get { return reportedTimes; }
            set
            {
                // For lists, Equals compares references, so every newly loaded list raises the
                // notifications.
                if (Equals(ReportedTimes, value))
                {
                    return;
                }

                reportedTimes = value;
                NotifyPropertyChanged(nameof(SelectedArrivalTimes));
                NotifyPropertyChanged(nameof(StatusMessage));
                NotifyPropertyChanged(nameof(IsStatusMessageVisible));
                NotifyPropertyChanged(nameof(ReportedTimes));
            }
        }

        public HomeArrivalTimeUiModel FirstArrivalTime
        {
            get { return firstArrivalTime; }
            private set
            {
                if (firstArrivalTime == value)
                {
                    return;
                }

                firstArrivalTime = value;
                NotifyPropertyChanged(nameof(IsEdited));
                NotifyPropertyChanged(nameof(CanBeSaved));
                NotifyPropertyChanged(nameof(FirstArrivalTime));
            }
        }

        public HomeArrivalTimeUiModel SecondArrivalTime
        {
            get { return secondArrivalTime; }
            private set
            {
                if (secondArrivalTime == value)
                {
                    return;
                }

                secondArrivalTime = value;
                NotifyPropertyChanged(nameof(IsEdited));
                // Bindings fetch the command again when notified, and each get calls
                // GetThrottledCommand again, so its can-execute is evaluated against the current
                // state.
                NotifyPropertyChanged(nameof(AddTimeCommand));
                NotifyPropertyChanged(nameof(CanBeSaved));
                NotifyPropertyChanged(nameof(IsSecondArrivalTimeDeletable));
                NotifyPropertyChanged(nameof(SecondArrivalTime));
            }
        }

        public bool IsSecondArriveVisible
        {
            get { return isSecondArriveVisible; }
            set
            {
                if (isSecondArriveVisible == value)
                {
                    return;
                }

                isSecondArriveVisible = value;
                NotifyPropertyChanged(nameof(IsEdited));
                NotifyPropertyChanged(nameof(AddTimeCommand));
                NotifyPropertyChanged(nameof(RemoveTimeCommand));
                NotifyPropertyChanged(nameof(IsSecondArrivalTimeDeletable));
                NotifyPropertyChanged(nameof(ToolbarIcon));
                NotifyPropertyChanged(nameof(IsSecondArriveVisible));
            }
        }

        /// <summary>
        /// A second entry can be deleted only while it is new, meaning it has no OldTime from the
        /// server.
        /// </summary>
        public bool IsSecondArrivalTimeDeletable => IsSecondArriveVisible && SecondArrivalTime?.OldTime == null;

        /// <summary>
        /// Builds a new list on each read, keeping records whose day equals ArrivalDate's day,
        /// ordered by ReportDate; with nothing loaded it is empty.
        /// </summary>
        public List<HomeArrivalTime> SelectedArrivalTimes => ReportedTimes?.Where(x => x.ReportDate.Date == ArrivalDate.Date).OrderBy(x => x.ReportDate).ToList() ?? new List<HomeArrivalTime>();

        /// <summary>
        /// Counts all of ReportedTimes, not just the selected day; when ReportedTimes is null the
        /// comparison is false and the message is empty.
        /// </summary>
        public string StatusMessage => ReportedTimes?.Count >= 2 ? Texts.ArriveAtHomeTimeCanBeEnteredTwicePerDay : string.Empty;

        /// <summary>
        /// The add icon is offered only while the second entry is hidden.
        /// </summary>
        public string ToolbarIcon => !IsSecondArriveVisible ? "ic_add".ThemizeImage() : string.Empty;

        protected override bool ShouldStartSyncProgress => false;

        public HomeArrivalTimeViewModel()
        {
            ArrivalDate = DateTime.Today;

            GetSyncedData();
        }

        /// <summary>
        /// There is no local source; all data comes from the remote hook.
        /// </summary>
        protected override Task GetLocalData(params object[] arg)
        {
            return Task.CompletedTask;
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            await LoadDataDaily();
        }

        /// <summary>
        /// The user may leave without a prompt after a save or when nothing is edited; otherwise
        /// the dialog's answer decides.
        /// </summary>
        protected override async Task<bool> GetBackButtonActionResult(string actionName, params object[] args)
        {
            var isBackButtonActionResult = isSaved || !IsEdited;

            if (!isBackButtonActionResult)
            {
                isBackButtonActionResult = await PopupService.ShowDialog(Texts.ArriveAtHomeUnsubmittedData, Texts.ArriveAtHomeUnsubmittedDataConfirmationMessage, Texts.ArriveAtHomeLeavePage, Texts.ButtonCancel);
            }

            return isBackButtonActionResult;
        }

        private async Task SaveTimeScreen()
        {
            var isSuccess = false;
            try
            {
                IsBusy = true;
                var firstResult = await SaveTime(FirstArrivalTime);
                // The second entry is submitted only while it is shown; otherwise its result stays
                // null and the success check ignores it.
                bool? secondResult = !IsSecondArriveVisible ? (bool?)null : await SaveTime(SecondArrivalTime);

                // Example: first true with the second hidden gives true; first true with the
                // second returning null (it threw) gives false.
                isSuccess = firstResult.GetValueOrDefault() && (!IsSecondArriveVisible || secondResult.GetValueOrDefault());

                if (isSuccess)
                {
                    await PopupService.ShowAlert(IsSecondArriveVisible ? Texts.ArriveAtHomeTimeSentSuccessfullyPlural : Texts.ArriveAtHomeTimeSentSuccessfullySingular);
                }

                isSaved = true;
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
            finally
            {
                // The failure alert sits in finally, so it appears both when a submit returned
                // false or null and when an exception escaped.
                if (!isSuccess)
                {
                    await PopupService.ShowAlert(Texts.ArriveAtHomeTryAgainLaterOrContactTechSupport);
                }

                IsBusy = false;
            }
        }

        private async Task LoadDataDaily()
        {
            // ConfigureAwait(false) lets the continuation run off the UI thread, which is why the
            // state update below is marshalled to the main thread.
            var reportedTimes = await DependencyResolutionManager
                .Resolve<ITimeCardServiceClient>()
                .GetHomeArrivalTimes(ArrivalDate)
                .ConfigureAwait(false);

            InvokeOnMainThread(() =>
            {
                ReportedTimes = reportedTimes;
                SetReportedTime();
            });
        }

        /// <summary>
        /// Maps the day's records into new objects and wraps them in UI models. When the day has no
        /// record, FirstOrDefault yields null and the first model starts empty.
        /// </summary>
        private void SetReportedTime()
        {
            var mappedArrivalTimes = Mapper.Map<List<HomeArrivalTime>>(SelectedArrivalTimes);

            if (FirstArrivalTime != null)
            {
                // The old model is unhooked before it is replaced, so it can no longer re-raise
                // CanBeSaved or clear isSaved.
                FirstArrivalTime.CanBeSavedChanged -= ArrivalTime_CanBeSavedChanged;
            }

            FirstArrivalTime = new HomeArrivalTimeUiModel(mappedArrivalTimes.FirstOrDefault());
            FirstArrivalTime.CanBeSavedChanged += ArrivalTime_CanBeSavedChanged;

            // A third or later record for the day gets no UI model.
            if (SelectedArrivalTimes.Count > 1)
            {
                AddSecondArrivalTime(mappedArrivalTimes[1]);
            }
        }

        private void AddSecondArrivalTime(HomeArrivalTime selectedArrivalTime)
        {
            if (SecondArrivalTime != null)
            {
                SecondArrivalTime.CanBeSavedChanged -= ArrivalTime_CanBeSavedChanged;
            }

            IsSecondArriveVisible = true;
            SecondArrivalTime = new HomeArrivalTimeUiModel(selectedArrivalTime);
            SecondArrivalTime.CanBeSavedChanged += ArrivalTime_CanBeSavedChanged;
        }

        /// <summary>
        /// Any change in an entry's savability marks the screen as unsaved again, so the back
        /// prompt returns.
        /// </summary>
        private void ArrivalTime_CanBeSavedChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged(nameof(CanBeSaved));
            isSaved = false;
        }
    }
}
