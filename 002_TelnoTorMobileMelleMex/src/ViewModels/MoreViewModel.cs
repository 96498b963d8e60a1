/*
 * View model for the More menu: it exposes visibility flags taken from client options and
 * connectivity, and lazily created commands that open other view models, fetch and open external
 * URLs, show a support menu or log out after confirmation. A connectivity handler added in the
 * constructor and removed in the finalizer makes the view re-read FieldStatus. The two service
 * clients given to the constructor supply the tech guide and document portal URLs.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;
using TelnoTor.Mobile.MelleMex.ViewModels.More;
using TelnoTor.Mobile.MelleMex.ViewModels.More.Settings;
using Xamarin.Essentials;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class MoreViewModel : MoreStateBaseViewModel
    {
        readonly IDocPortalServiceClient _docPortalServiceClient;
        readonly IUtilitiesServiceClient _utilitiesServiceClient;
        ICommand _settingsCommand;
        ICommand _sendLocalData;
        ICommand _techManualCommand;
        ICommand _documentPortalCommand;
        ICommand _debugMenuCommand;
        ICommand _vendorSupportLinksCommand;
        ICommand _pardotLeadFormCommand;
        ICommand _logOutCommand;

        /// <summary>
        /// Online maps to Default and offline to Inactive; ChangeFieldStatus signals the view to
        /// re-read it after each connectivity change.
        /// </summary>
        public ViewStatus FieldStatus => isOnline ? ViewStatus.Default : ViewStatus.Inactive;

        public bool IsDebugMenuVisible => false;

        public bool IsSendDebugDataIsVisible => Configuration.ClientOptions.IsSendDebugDataIsVisible;

        /// <summary>
        /// The inventory button needs all three conditions: online, inventory allowed and not a
        /// demo user.
        /// </summary>
        public bool IsInventoryButtonVissible => isOnline && Configuration.ClientOptions.AllowInventory && !Configuration.ClientOptions.IsDemoUser;

        public bool IsVendorSupportLinksVisible => Configuration.ClientOptions.IsVendorSupportLinksEnabled;

        public bool IsPardotLeadFormVisible => Configuration.ClientOptions.IsPardotLeadFormVisible;

        /// <summary>
        /// Each command field is filled on first access and then reused, so every binding gets the
        /// same instance.
        /// </summary>
        public ICommand SettingsCommand => _settingsCommand ?? ( _settingsCommand = this.CreateShowVmCommand<AppSettingsViewModel>() );

        public ICommand SendLocalData => _sendLocalData ?? ( _sendLocalData = this.CreateShowModalVmCommand<SendLocalDataViewModel>() );

        public ICommand TechManualCommand => _techManualCommand ?? ( _techManualCommand = GetThrottledCommand( OpenTechHelpGuideAsync ) );

        public ICommand DocumentPortalCommand => _documentPortalCommand ?? ( _documentPortalCommand = GetThrottledCommand( OpenDocPortalUrlAsync ) );

        public ICommand DebugMenuCommand => _debugMenuCommand ?? ( _debugMenuCommand = GetThrottledCommand( async () => await ActionSheetService.ShowSupportMenu() ) );

        public ICommand VendorSupportLinksCommand => _vendorSupportLinksCommand ?? ( _vendorSupportLinksCommand = this.CreateShowVmCommand<VendorSupportLinksViewModel>() );

        public ICommand PardotLeadFormCommand => _pardotLeadFormCommand ?? ( _pardotLeadFormCommand = this.CreateShowVmCommand<PardotLeadFormViewModel>() );

        /// <summary>
        /// Logging out runs only when the user answers yes in the confirmation dialog; answering no
        /// does nothing.
        /// </summary>
        public ICommand LogOutCommand => _logOutCommand ?? ( _logOutCommand = GetThrottledCommand( async () =>
                                                                 {
                                                                     if( await PopupService.ShowDialogYesNo( Texts.MoreMenuLogOutPopupTitle,
                                                                                                      Texts.MoreMenuLogOutConfirmMessage ) )
                                                                     {
                                                                         await LoginHelper.LogOutAndRedirectAsync( App.DataClient,
                                                                                                                   DependencyResolutionManager.Resolve<IAppService>() )
                                                                                          .ConfigureAwait( false );
                                                                     }
                                                                 } ) );

        public MoreViewModel( IDocPortalServiceClient docPortalServiceClient, IUtilitiesServiceClient utilitiesServiceClient )
        {
            _docPortalServiceClient = docPortalServiceClient;
            _utilitiesServiceClient = utilitiesServiceClient;
            // Every connectivity change raises a FieldStatus notification until the finalizer
            // removes this handler.
            EssentialsService.ConnectivityChanged += ChangeFieldStatus;

            CheckAppUpdate();
        }

        ~MoreViewModel()
        {
            EssentialsService.ConnectivityChanged -= ChangeFieldStatus;
        }

        private void ChangeFieldStatus( object s, EventArgs e )
        {
            NotifyPropertyChanged( nameof( FieldStatus ) );
        }

        async Task OpenTechHelpGuideAsync()
        {
            // The URL is fetched without returning to the UI thread, then the browser is opened on
            // the main thread; a null, empty or whitespace URL opens nothing.
            var url = await _utilitiesServiceClient.GetTechHelpGuideUrlAsync().ConfigureAwait( false );
            if( !string.IsNullOrWhiteSpace( url ) )
            {
                await InvokeOnMainThreadAsync( async () => await Browser.OpenAsync( url ) );
            }
        }

        async Task OpenDocPortalUrlAsync()
        {
            var url = await _docPortalServiceClient.GetDocPortalUrlAsync().ConfigureAwait( false );
            if( !string.IsNullOrWhiteSpace( url ) )
            {
                // The portal opens through the system launcher; a string that is not an absolute
                // URI makes the Uri constructor throw.
                await InvokeOnMainThreadAsync( async () => await Launcher.TryOpenAsync( new Uri( url ) ) );
            }
        }
    }
}
