/*
 * Code-behind for the system zone menu page; it only loads its XAML.
 */
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Systems
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZoneMenuPage : BaseJobPage
    {
        public ZoneMenuPage() => InitializeComponent();
    }
}
