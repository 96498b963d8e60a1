/*
 * Job page code-behind that adds nothing beyond loading its compiled XAML layout onto the shared
 * job page base.
 */
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherAssigneesPage : BaseJobPage
    {
        public OtherAssigneesPage()
        {
            InitializeComponent();
        }
    }
}
