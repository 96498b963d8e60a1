/*
 * Code-behind for a settings page whose XAML is compiled at build time.
 */
using TelnoTor.Mobile.MelleMex.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.More.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppSettingsPage : AppUpdateNotifierBasePage
    {
        public AppSettingsPage()
        {
            // Builds the controls declared in XAML, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
