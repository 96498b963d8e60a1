/*
 * Loads and shows release information for one app version code. The int constructor starts an
 * asynchronous fetch that fills VersionInfo or sets IsNoData, while the parameterless constructor
 * leaves both for a subclass to set. Views learn of the results through change notifications,
 * because the constructor does not wait for the fetch.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More.Settings.About
{
    class AppVersionInfoViewModel : MoreStateBaseViewModel
    {
        AppVersionInfoUiModel _versionInfo;
        public AppVersionInfoUiModel VersionInfo
        {
            get { return _versionInfo; }
            set
            {
                if (Equals(_versionInfo, value))
                {
                    return;
                }
                _versionInfo = value;
                NotifyPropertyChanged(nameof(VersionInfo));
            }
        }

        bool _isNoData;
        public bool IsNoData
        {
            get { return _isNoData; }
            set
            {
                if (_isNoData == value)
                {
                    return;
                }
                _isNoData = value;
                NotifyPropertyChanged(nameof(IsNoData));
            }
        }


        public AppVersionInfoViewModel() { }

        public AppVersionInfoViewModel(int version)
        {
            GetVersionInfo(version);
        }

        async Task GetVersionInfo(int version)
        {
            try
            {
                IsBusy = true;

                var data = await AppVersionHelper.GetVersionInfo(App.DataClient, DependencyResolutionManager.Resolve<IMiscServiceClient>(), version, false);

                // A VersionCode of zero or below counts as no record; for example, a result with
                // VersionCode 0 sets IsNoData instead of being mapped.
                if (data.VersionCode > 0)
                {
                    VersionInfo = AutoMapper.Map<AppVersionInfoUiModel>(data);
                }
                else
                {
                    IsNoData = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported rather than rethrown, which leaves VersionInfo unchanged;
                // the finally block clears IsBusy on every path.
                ReportService.Report(ex, null);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
