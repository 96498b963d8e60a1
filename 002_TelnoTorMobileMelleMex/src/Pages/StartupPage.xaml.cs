/*
 * Startup screen that loads its XAML layout, then tells any enclosing NavigationPage to draw
 * neither a back button nor a navigation bar for it.
 */
using TelnoTor.Mobile.MelleMex.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    public partial class StartupPage : CustomizedBackButtonPage
    {
        public StartupPage()
        {
            InitializeComponent();
            
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
