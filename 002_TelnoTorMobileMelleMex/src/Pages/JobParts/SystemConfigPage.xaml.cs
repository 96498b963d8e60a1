/*
 * Code-behind for the system configuration page under job parts; it only loads its XAML.
 */
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.JobParts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemConfigPage : BaseJobPage
    {
        public SystemConfigPage() => InitializeComponent();
    }
}
