/*
 * Xamarin.Forms page deriving from BaseJobPage, with XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Print
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiftInspectionPage : BaseJobPage
    {
        public LiftInspectionPage()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
