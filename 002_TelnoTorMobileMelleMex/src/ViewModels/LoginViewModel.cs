/*
 * Signs the technician in with a phone number and PIN and opens the home screen once it succeeds.
 * When the view model is built, it starts a background load that waits for the local database,
 * reads the client options used for the lockout, and checks whether a newer app version exists.
 * LoginAsync checks the input, then the lockout, then calls LoginHelper. The failure count and
 * lock end time are static, so every instance of the page shares them.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    /// <summary>
    /// Logs the technician in with the employee phone and PIN, counts failed attempts against the
    /// client options' lockout, and opens the home screen on success.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        // Kept across login screens, so showing the page again does not reset the lockout.
        private static int _failAttempts;
        /// <summary>
        /// DateTime.MinValue means not locked, because DateTime.Now is always later than it.
        /// </summary>
        private static DateTime _lockedUntil = DateTime.MinValue;

        private readonly ILoginServiceClient _loginServiceClient;
        private readonly IMiscServiceClient _miscServiceClient;
        private string _userName;
        private string _password;
        private string _errorStatusLabel;
        private string _loginAttemptsWarning;
        private AppVersion _newerVersionModel;
        private bool _isUpdateAvailable;
        private ICommand _loginCommand;

        public LoginViewModel(ILoginServiceClient loginServiceClient, IMiscServiceClient miscServiceClient)
        {
            _loginServiceClient = loginServiceClient;
            _miscServiceClient = miscServiceClient;

            // Not awaited; the lockout options and the update notice appear once loaded.
            _ = LoadLoginScreenDataAsync();
        }

        public string UserName
        {
            get => _userName;
            set
            {
                if (_userName == value)
                    return;

                _userName = value;
                NotifyPropertyChanged();
                // IsValid depends on both fields, so the login button's state is raised again
                // whenever either field changes.
                NotifyPropertyChanged(nameof(IsValid));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (_password == value)
                    return;

                _password = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsValid));
            }
        }

        public string ErrorStatusLabel
        {
            get => _errorStatusLabel;
            set
            {
                if (_errorStatusLabel == value)
                    return;

                _errorStatusLabel = value;
                NotifyPropertyChanged();
            }
        }

        public string LoginAttemptsWarning
        {
            get => _loginAttemptsWarning;
            set
            {
                if (_loginAttemptsWarning == value)
                    return;

                _loginAttemptsWarning = value;
                NotifyPropertyChanged();
            }
        }

        public string StatusLabel => Texts.PopUpLoaderText;

        /// <summary>
        /// Null if no IInfoService is registered with the DependencyService.
        /// </summary>
        public string Version => Xamarin.Forms.DependencyService.Get<IInfoService>()?.AppFullVersion;

        public bool IsUpdateAvailable
        {
            get => _isUpdateAvailable;
            set
            {
                if (_isUpdateAvailable == value)
                    return;

                _isUpdateAvailable = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Before the version lookup finishes, only the title shows.
        /// </summary>
        public string NewVersionText => _newerVersionModel == null
            ? Texts.UpdateAvailableTitle
            : $"{Texts.UpdateAvailableTitle}: {string.Format(Texts.VersionNo, _newerVersionModel.Version)}";

        /// <summary>
        /// Both the phone and the PIN must be filled before the login button is enabled.
        /// </summary>
        public override bool IsValid => !string.IsNullOrWhiteSpace(UserName) && !string.IsNullOrWhiteSpace(Password);

        public ICommand LoginCommand => _loginCommand ?? (_loginCommand = GetThrottledCommand(LoginAsync));

        /// <summary>
        /// Errors are sent to ReportService and the load is not retried. Until it completes, the
        /// lockout uses whatever ClientOptions already holds.
        /// </summary>
        private async Task LoadLoginScreenDataAsync()
        {
            try
            {
                // The database is created on another thread when the app starts.
                while (App.DataClient?.IsDataBaseReady != true)
                {
                    await Task.Delay(300).ConfigureAwait(false);
                }

                await LoginHelper.InitClientOptionsForLoginScreenAsync(App.DataClient).ConfigureAwait(false);

                var appVersion = await AppVersionHelper.GetVersionInfo(App.DataClient, _miscServiceClient,
                    Xamarin.Forms.DependencyService.Get<IInfoService>().AppVersionCode).ConfigureAwait(false);

                if (appVersion?.IsUpdateAvailable == true)
                {
                    // The second lookup fetches the details of the latest version, so
                    // NewVersionText can show that version's number. NewVersionText is raised
                    // before IsUpdateAvailable, so the notice shows up with its text already
                    // filled in.
                    _newerVersionModel = await AppVersionHelper.GetVersionInfo(App.DataClient, _miscServiceClient, appVersion.LatestVersionCode).ConfigureAwait(false);
                    NotifyPropertyChanged(nameof(NewVersionText));
                    IsUpdateAvailable = true;
                }
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        private async Task LoginAsync()
        {
            // Any old message is cleared first, so a check that passes leaves no stale error on
            // screen.
            ErrorStatusLabel = string.Empty;

            if (string.IsNullOrWhiteSpace(UserName))
            {
                ErrorStatusLabel = Texts.LoginPageEmployeePhone;
                return;
            }

            if (string.IsNullOrWhiteSpace(Password))
            {
                ErrorStatusLabel = Texts.EnterPIN;
                return;
            }

            // The lockout check runs before IsBusy is set, so a locked attempt never shows the
            // loader or reaches the server.
            var options = Configuration.ClientOptions;
            if (DateTime.Now < _lockedUntil)
            {
                // The remaining time is rounded up to whole minutes. For example, 14.2 minutes
                // left shows as 15, and 10 seconds left shows as 1.
                LoginAttemptsWarning = LoginHelper.GetLoginFailMessage(_failAttempts, (int)Math.Ceiling((_lockedUntil - DateTime.Now).TotalMinutes),
                    options.LoginAttemptsLockNumber, options.LoginAttemptsWarningNumber);
                return;
            }

            IsBusy = true;

            // Only the phone number is trimmed; the PIN is sent exactly as typed.
            var loggedIn = await LoginHelper.LoginUserByPhoneAsync(UserName.Trim(), Password, App.DataClient, _loginServiceClient,
                DependencyResolutionManager.Resolve<IAppService>(), Xamarin.Forms.DependencyService.Get<IInfoService>(), false);

            if (!loggedIn)
            {
                _failAttempts++;
                // For example, with LoginAttemptsLockNumber 3 and LoginDisabledMinutes 15, the
                // third failure locks login for 15 minutes. The count is not reset when the lock
                // runs out, so each further failure before a success locks login again.
                if (_failAttempts >= options.LoginAttemptsLockNumber)
                {
                    _lockedUntil = DateTime.Now.AddMinutes(options.LoginDisabledMinutes);
                }

                ErrorStatusLabel = Texts.IncorrectPin;
                LoginAttemptsWarning = LoginHelper.GetLoginFailMessage(_failAttempts, options.LoginDisabledMinutes,
                    options.LoginAttemptsLockNumber, options.LoginAttemptsWarningNumber);
                IsBusy = false;
                return;
            }

            // A success clears the count and the lock. The PIN is also emptied so it does not stay
            // in the field if the page is shown again.
            _failAttempts = 0;
            _lockedUntil = DateTime.MinValue;
            LoginAttemptsWarning = string.Empty;
            Password = string.Empty;

            // This call is not awaited, so opening the next screen does not wait for the offline
            // log.
            OfflineLogHelper.TrackOfflineAsync(App.DataClient, !App.isOnline, App.empNo,
                DependencyResolutionManager.Resolve<IUtilitiesServiceClient>());

            // The same screen the startup opens for a saved login.
            await ShowViewModelAsync(ApplicationStateService.GetActualViewModel());
            IsBusy = false;
        }
    }
}
