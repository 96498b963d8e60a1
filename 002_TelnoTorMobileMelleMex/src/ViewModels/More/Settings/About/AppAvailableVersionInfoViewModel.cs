/*
 * Shows details of an available newer app version and a command that opens the update link; it
 * reuses the IsNoData and VersionInfo properties of AppVersionInfoViewModel, and the parameterless
 * base constructor it relies on starts no fetch.
 */
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More.Settings.About
{
    class AppAvailableVersionInfoViewModel : AppVersionInfoViewModel
    {
        bool _showUpdateButton;

        public bool ShowUpdateButton
        {
            get { return _showUpdateButton; }
            set
            {
                if (_showUpdateButton == value)
                {
                    return;
                }
                _showUpdateButton = value;
                NotifyPropertyChanged(nameof(ShowUpdateButton));
            }
        }

        public AppAvailableVersionInfoViewModel(AppVersion appVersion, bool isShowUpdateAlways)
        {
            // With no version, the screen is marked empty and the update button follows the
            // caller's flag. With a version, its fields are copied into a UI model marked active
            // and the button is always shown. Example: null with false hides the button, and null
            // with true shows it.
            if (appVersion == null)
            {
                IsNoData = true;
                ShowUpdateButton = isShowUpdateAlways;
            }      
            else
            {
                VersionInfo = new Models.UI.AppVersionInfoUiModel
                {
                    Version = appVersion.Version,
                    VersionCode = appVersion.VersionCode,
                    Description = appVersion.Description,
                    IsActive = true
                };
                ShowUpdateButton = true;
            }     
        }

        ICommand _updateAppCommand;
        public ICommand UpdateAppCommand
        {
            get { return _updateAppCommand ?? (_updateAppCommand = GetThrottledCommand(async () => 
            {
               await AppVersionHelper.OpenUpdateLinkAsync();
            })); }
        }
    }
}
