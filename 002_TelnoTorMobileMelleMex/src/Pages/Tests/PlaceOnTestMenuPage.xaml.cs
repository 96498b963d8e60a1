/*
 * Code-behind for the place-on-test menu page; it only loads its XAML.
 */
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Tests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceOnTestMenuPage : BaseJobPage
    {
        public PlaceOnTestMenuPage() => InitializeComponent();
    }
}
