/*
 * Backs the screens in the "More" tab. It exposes flags that hide some entries for demo users or
 * for techs who cannot create jobs, and it checks whether a newer app version exists.
 * CheckAppUpdate first loads info for the installed version code. Only when that info says an
 * update is available does it load the newer version's info and set the tab badge. The setters
 * raise change notices for the derived flags (IsUpdateAvailable, AvailableVersion), so bindings to
 * them refresh.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class MoreStateBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// False when no version info has been loaded yet.
        /// </summary>
        public bool IsUpdateAvailable => AppVersionModel?.IsUpdateAvailable == true;
        public bool IsAddImageVisible => !Configuration.ClientOptions.IsDemoUser;
        public bool IsCreateJobVisible => App.Tech?.CanCreateJobs == true;
        public bool IsTechHelpGuideVisible => !Configuration.ClientOptions.IsDemoUser;
        public bool IsDocumentPortalVisible => !Configuration.ClientOptions.IsDemoUser;
        /// <summary>
        /// Null until CheckAppUpdate has found an update and loaded the newer version's info.
        /// </summary>
        public string AvailableVersion => NewerVersionModel?.Version;

        private AppVersion _appVersionModel;

        public AppVersion AppVersionModel
        {
            get => _appVersionModel;
            set
            {
                if (Equals(_appVersionModel, value))
                    return;

                _appVersionModel = value;
                // IsUpdateAvailable reads this model, so it must be re-notified when the model
                // changes.
                NotifyPropertyChanged(nameof(IsUpdateAvailable));
                NotifyPropertyChanged(nameof(AppVersionModel));
            }
        }

        private AppVersion _newerVersionModel;

        public AppVersion NewerVersionModel
        {
            get => _newerVersionModel;
            set
            {
                if (Equals(_newerVersionModel, value))
                    return;

                _newerVersionModel = value;
                NotifyPropertyChanged(nameof(AvailableVersion));
                NotifyPropertyChanged(nameof(NewerVersionModel));
            }
        }

        public override async void GoToTabRoot()
        {
            // The root view model is awaited before the stack is cleared.
            await ShowViewModelAsync<MoreViewModel>();
            ClearNavigationStack();
        }

        public async Task CheckAppUpdate()
        {
            IsProgress = true;

            var miscServiceClient = DependencyResolutionManager.Resolve<IMiscServiceClient>();

            // The installed build's version code is sent so the reply can say whether a later
            // version exists.
            AppVersionModel = await AppVersionHelper.GetVersionInfo(App.DataClient, miscServiceClient, DependencyService.Get<IInfoService>().AppVersionCode);

            if (IsUpdateAvailable)
            {
                // The newer version is looked up by the LatestVersionCode that came back from the
                // first call.
                NewerVersionModel = await AppVersionHelper.GetVersionInfo(App.DataClient, miscServiceClient, AppVersionModel.LatestVersionCode);
                // Sets the More tab badge counter to 1 to flag the pending update.
                BadgesService.Instance.UpdateMoreTabBadgeCounter(1);
            }

            NotifyPropertyChanged(nameof(IsUpdateAvailable));
            IsProgress = false;
        }
    }
}
