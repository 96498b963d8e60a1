/*
 * Code-behind for the appointment settings page, with its XAML compiled at build time.
 */
using TelnoTor.Mobile.MelleMex.ViewModels.More.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.More.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsSettingsPage
    {
        public AppointmentsSettingsPage()
        {
            // Creates the controls declared in the page's XAML markup.
            InitializeComponent();
        }
    }
}
