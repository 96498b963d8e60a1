/*
 * Code-behind for a Xamarin.Forms ContentPage whose constructor only loads its layout from
 * build-time compiled XAML through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.More.Settings.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppAvailableVersionInfoPage : ContentPage
    {
        public AppAvailableVersionInfoPage()
        {
            InitializeComponent();
        }
    }
}
