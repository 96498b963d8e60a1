/*
 * Drives the About screen: it reads the installed version from the platform info service and
 * exposes commands that open the current-version details, the newer-version page, a feedback email
 * and a legal placeholder alert. Each command is created on first read and cached in its backing
 * field, so bindings reuse one instance. Both newer-version commands lead into one task, which
 * differs only in whether the update button is forced visible.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Pages.More.Settings.About;
using TelnoTor.Mobile.MelleMex.Resources;
using System;
using System.Windows.Input;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More.Settings.About
{
    class AboutViewModel : MoreStateBaseViewModel
    {
        public string AppCurrentVersion
        {
            get { return Xamarin.Forms.DependencyService.Get<IInfoService>().AppFullVersion; }
        }

        public int AppVersionCode => Xamarin.Forms.DependencyService.Get<IInfoService>().AppVersionCode;

        ICommand _showCurrentAppVersionInfoCommand;
        public ICommand ShowCurrentAppVersionInfoCommand
        {
            // AppVersionCode is read once, when the command is first built, and passed as the
            // argument for the AppVersionInfoViewModel that the command shows.
            get { return _showCurrentAppVersionInfoCommand ?? (_showCurrentAppVersionInfoCommand = CreateShowVmCommand<AppVersionInfoViewModel>(AppVersionCode)); }
        }

        ICommand _showNewAppVersionInfoCommand;
        public ICommand ShowNewAppVersionInfoCommand
        {
            get { return _showNewAppVersionInfoCommand ?? (_showNewAppVersionInfoCommand = GetThrottledCommand(ShowNewAppVersionInfoAsync)); }
        }

        ICommand _hidenShowNewAppVersionInfoCommand;
        public ICommand HidenShowNewAppVersionInfoCommand
        {
            get { return _hidenShowNewAppVersionInfoCommand ?? (_hidenShowNewAppVersionInfoCommand = GetThrottledCommand(HidenShowNewAppVersionInfoAsync)); }
        }

        ICommand _sendFeedbackCommand;
        public ICommand SendFeedbackCommand
        {
            get { return _sendFeedbackCommand ?? (_sendFeedbackCommand = GetThrottledCommand(SendFeedback)); }
        }

        ICommand _showLegalCommand;
        public ICommand ShowLegalCommand
        {
            get { return _showLegalCommand ?? (_showLegalCommand = GetThrottledCommand(async () => await PopupService.ShowAlert(Texts.AlertThisFeatureIsNotImplementedYet))); }
        }

        /// <summary>
        /// Passes true, so AppAvailableVersionInfoViewModel shows its update button even when
        /// NewerVersionModel is null; the other wrapper passes false.
        /// </summary>
        async void HidenShowNewAppVersionInfoAsync()
        {
            await ShowNewAppVersionInfoAsync(true);
        }

        async void ShowNewAppVersionInfoAsync()
        {
            await ShowNewAppVersionInfoAsync(false);
        }

        async System.Threading.Tasks.Task ShowNewAppVersionInfoAsync(bool isShowUpdateButtonAlways)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                // On Android, a page of type AppAvailableVersionInfoPage already held in
                // ViewFactory.Cache is pushed as it is and no new view model is built, so the flag
                // argument has no effect on that path.
                var cachedPage = ViewFactory.Cache.TryGetValue(typeof(AppAvailableVersionInfoPage));
                if (cachedPage != null)
                {
                    await PushPageAsync(cachedPage);
                    return;
                }
            }

            await this.ShowViewModelAsync<AppAvailableVersionInfoViewModel>(NewerVersionModel, isShowUpdateButtonAlways);
        }

        void SendFeedback()
        {
            try
            {
                // The subject combines the runtime platform name and empNo, the body is empty, and
                // the recipients come from Configuration.SupportEmailAddresses.
                // CantSendIosMailException is swallowed without a report, while any other
                // exception goes to ReportService.
                Xamarin.Forms.DependencyService.Get<IEmailService>().Send($"{Xamarin.Forms.Device.RuntimePlatform} Tech Portal Feedback From Employee #{empNo}", string.Empty, Configuration.SupportEmailAddresses);
            }
            catch (CantSendIosMailException)
            { 
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }
    }
}
