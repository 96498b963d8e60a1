/*
 * Decides which view model the app opens with and exposes time-card approval state.
 * GetStartupViewModel tries to resume the last saved session from the local database by loading
 * login options, the last login and app version info, then logging in again by phone and restoring
 * the technician in the background. It returns the login view model when the database is not
 * ready, there is no saved login, the version is inactive, or any step throws. GetActualViewModel
 * builds the home view model and starts fetching messages.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public static class ApplicationStateService
    {
        private static readonly Type initialViewModelType = typeof(LoginViewModel);

        public static bool ShouldApproveTimeCard
        {
            get
            {
                // True only when a technician is loaded, time cards are online, and the previous
                // pay period is neither submitted nor bypassable; for example, online with both
                // PrevPayPeridSubmitted and CanBypassTimeCardApproval false gives true, while
                // setting either flag gives false.
                return App.Tech is not null
                    && App.Tech.TimeCardsSystemState == TimeCardsSystemState.Online
                    && !(App.Tech.PrevPayPeridSubmitted || App.Tech.CanBypassTimeCardApproval);
            }
        }

        public static bool IsTimeCardShouldApproveReminderShowed { get; set; }

        /// <summary>
        /// This is async void, so callers don't wait and GetStartupViewModel returns before the
        /// technician and device phone are restored. Any failure is only reported. The technician
        /// is restored before the device phone lookup, and ConfigureAwait(false) lets continuations
        /// resume off the UI thread.
        /// </summary>
        private static async void RestoreState(int empNo)
        {
            try
            {
                await App.RestoreTech(empNo)
                         .ConfigureAwait(false);

                App.DevicePhone = await DevicePhoneHelper.GetDevicePhoneWithPermissionsAsync()
                                                         .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        public static BaseViewModel GetStartupViewModel()
        {
            try
            {
                if (App.DataClient.IsDataBaseReady)
                {
                    // Blocks the calling thread on async work, so this must not run where that
                    // wait can deadlock. The saved session's length is the last technician's option.
                    AsyncHelper.RunSync(() => LoginHelper.InitClientOptionsForLoginScreenAsync(App.DataClient));
                    var lastLogin = AsyncHelper.RunSync(() => LoginHelper.GetLastLoginAsync(App.DataClient));
                    // If the version lookup returns null, reading IsActive throws, and the catch
                    // below sends the user to the login screen.
                    var lastAppVersion = AsyncHelper.RunSync(() => AppVersionHelper.GetVersionInfo(App.DataClient, DependencyResolutionManager.Resolve<IMiscServiceClient>(), Xamarin.Forms.DependencyService.Get<IInfoService>().AppVersionCode));

                    // Home is returned whenever a saved login and an active version exist, whether
                    // or not the re-login below succeeds; only a successful re-login restores
                    // state and tracks offline use.
                    if (lastLogin != null && lastAppVersion.IsActive)
                    {
                        if (AsyncHelper.RunSync(() => LoginHelper
                                .LoginUserByPhoneAsync(lastLogin.UserPhone, lastLogin.Password, App.DataClient,
                                                       DependencyResolutionManager.Resolve<ILoginServiceClient>(),
                                                       DependencyResolutionManager.Resolve<IAppService>(),
                                                       Xamarin.Forms.DependencyService.Get<IInfoService>(),
                                                       true)))
                        {
                            RestoreState(lastLogin.EmployeeNumber);
                            // This call is not awaited, and it reads App.isOnline and App.empNo
                            // after the login call has run.
                            OfflineLogHelper.TrackOfflineAsync(App.DataClient, !App.isOnline, App.empNo,
                                                               DependencyResolutionManager.Resolve<IUtilitiesServiceClient>());
                        }

                        return GetActualViewModel();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure above is reported and falls through to the login view model.
                ReportService.Report(ex);
            }

            return ViewFactory.CreateViewModel(initialViewModelType);
        }

        public static BaseViewModel GetActualViewModel()
        {
            // Message fetching is started without being awaited, so it runs while the home view
            // model is built.
            OfflineSyncAccess.GetMessages();

            var homeViewModel = ViewFactory.CreateViewModel(typeof(HomeViewModel), null) as HomeViewModel;
            // Permissions are requested as soon as the home view model is created, before it is
            // returned.
            homeViewModel.RequestPermissions();

            return homeViewModel;
        }
    }
}
