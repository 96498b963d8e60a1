using System;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Managers;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    /// <summary>
    /// Root of the time card tab: opens the time record in/out screen and each time card screen.
    /// </summary>
    internal class TimeCardMenuViewModel : TimeCardStateBaseViewModel
    {
        private ICommand _timeRecordInOutCommand;
        private ICommand _timeCardDetailsCommand;
        private ICommand _accrualBalanceCommand;
        private ICommand _dailyActivitiesCommand;
        private ICommand _arriveAtHomeCommand;
        private ICommand _rmrCommissionCommand;
        private ICommand _trainerReportCommand;

        /// <summary>
        /// The punch screen is chosen by the time record manager from the started appointment or
        /// the active punch.
        /// </summary>
        public ICommand TimeRecordInOutCommand => _timeRecordInOutCommand ?? (_timeRecordInOutCommand = GetThrottledCommand(async () =>
            await new TimeRecordManager().OpenTimeRecordPageAsync().ConfigureAwait(false)));

        /// <summary>
        /// Opens the technician's current pay period (today before a technician is loaded).
        /// </summary>
        public ICommand TimeCardDetailsCommand => _timeCardDetailsCommand ?? (_timeCardDetailsCommand = GetThrottledCommand(async () =>
            await ShowViewModelAsync<TimeCardDetailViewModel>(App.Tech?.CurrentPayPerid ?? DateTime.Today)));

        public ICommand AccrualBalanceCommand => _accrualBalanceCommand ?? (_accrualBalanceCommand = CreateShowVmCommand<AccrualBalanceViewModel>());

        public ICommand DailyActivitiesCommand => _dailyActivitiesCommand ?? (_dailyActivitiesCommand = CreateShowVmCommand<DailyActivitiesViewModel>());

        public ICommand ArriveAtHomeCommand => _arriveAtHomeCommand ?? (_arriveAtHomeCommand = CreateShowVmCommand<HomeArrivalTimeViewModel>());

        public ICommand RmrCommissionCommand => _rmrCommissionCommand ?? (_rmrCommissionCommand = CreateShowVmCommand<RmrCommissionViewModel>());

        public ICommand TrainerReportCommand => _trainerReportCommand ?? (_trainerReportCommand = CreateShowVmCommand<TrainerReportViewModel>());
    }
}
