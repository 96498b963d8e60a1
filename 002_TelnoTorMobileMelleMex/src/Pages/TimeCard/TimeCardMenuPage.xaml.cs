using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeCardMenuPage : CustomizedBackButtonPage
    {
        public TimeCardMenuPage()
        {
            InitializeComponent();
            // The menu is the root of the time card tab, so it has no back button.
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}
