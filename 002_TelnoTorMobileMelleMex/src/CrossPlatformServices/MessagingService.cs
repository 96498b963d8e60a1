using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// On Android, theme and language changes are applied by recreating the activity; elsewhere the
    /// home page is shown again.
    /// </summary>
    public static class MessagingService
    {
        /// <summary>
        /// This function will reload current page to apply new App Theme settings
        /// </summary>
        public static void ApplyTheme()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                SendRecreateAndroidActivity();
                return;
            }

            // Resources are reloaded before the message is sent, so subscribers read the new
            // theme.
            global::TelnoTor.Mobile.MelleMex.App.InitResources();
            MessagingCenter.Send(new ApplyThemeMessage(), "ApplyThemeMessage");
            App.CurrentViewModel.ShowViewModel<HomeViewModel>(Application.Current.MainPage.Navigation);


        }

        /// <summary>
        /// This function will reload current page to apply new App Language settings
        /// </summary>
        public static void ChangeAppLanguage()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                SendRecreateAndroidActivity();
                return;
            }

            App.CurrentViewModel.ShowViewModel<HomeViewModel>(Application.Current.MainPage.Navigation);
        }

        private static void SendRecreateAndroidActivity()
        {
            MessagingCenter.Send(new RecreateAndroidActivityMessage(), "RecreateAndroidActivityMessage");
        }
    }
}
