/*
 * Binds a switch to whether upcoming-appointment notifications may be shown; it reads the stored
 * value at construction and writes every change back through the repository.
 */
using TelnoTor.Mobile.MelleMex.Repositories.Base;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More.Settings
{
    internal class AppointmentsSettingsViewModel : BaseViewModel
    {
        bool _switchOn;

        public bool SwitchOn
        {
            get { return _switchOn; }
            set
            {
                if (_switchOn == value)
                {
                    return;
                }
                _switchOn = value;
                NotifyPropertyChanged(nameof(SwitchOn));

                // Because _switchOn starts false, a stored value of true assigned in the
                // constructor also passes the guard and is written back here unchanged.
                _notificationShowPermissionRepo.ChangeShowPermissionAsync(value);
            }
        }

        readonly IUpcomingAppointmentsNotificationsEnablingRepository _notificationShowPermissionRepo;

        public AppointmentsSettingsViewModel()
        {
            _notificationShowPermissionRepo = DependencyService.Resolve<IUpcomingAppointmentsNotificationsEnablingRepository>();
            SwitchOn = _notificationShowPermissionRepo.AreUpcomingNotificationsAllowedToShow;
        }
    }
}
