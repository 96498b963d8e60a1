/*
 * Code-behind for a BaseJobPage subclass whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Inventory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SerialNumbersPage : BaseJobPage
    {
        public SerialNumbersPage()
        {
            // Builds the XAML-declared controls; named elements stay null before this call.
            InitializeComponent();
        }
    }
}
