/*
 * Code-behind for a page deriving from BasePage rather than ContentPage; its constructor only
 * loads the compiled XAML through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.More.Settings.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppVersionInfoPage : BasePage
    {
        public AppVersionInfoPage()
        {
            InitializeComponent();
        }
    }
}
