/*
 * Code-behind for a job page whose only work is building its XAML-defined layout when it is
 * constructed.
 */
using TelnoTor.Mobile.MelleMex.ViewModels.CsNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.CsNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CSGenerateNonMonitoringPage : BaseJobPage
    {
        public CSGenerateNonMonitoringPage()
        {
            InitializeComponent();
        }
    }
}
