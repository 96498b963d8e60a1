/*
 * Builds the About page and sets its logo width to half the device screen width, which it gets
 * from a platform service.
 */
using TelnoTor.Mobile.MelleMex.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.More.Settings.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : AppUpdateNotifierBasePage
    {
        public AboutPage()
        {
            // Must run first, because it creates the logo element that is sized below.
            InitializeComponent();

            var width = (float)DependencyService.Get<IInfoService>().DeviceScreenWidth / 2f;
            logo.WidthRequest = width;
        }
    }
}
