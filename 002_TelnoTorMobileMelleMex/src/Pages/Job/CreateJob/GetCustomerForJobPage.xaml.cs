/*
 * Code-behind for a compiled-XAML page deriving from BaseJobPage; its constructor only builds the
 * markup-defined UI.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job.CreateJob
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetCustomerForJobPage : BaseJobPage
    {
        public GetCustomerForJobPage()
        {
            // Builds the XAML-declared controls, so named elements stay null until this call
            // completes.
            InitializeComponent();
        }
    }
}
