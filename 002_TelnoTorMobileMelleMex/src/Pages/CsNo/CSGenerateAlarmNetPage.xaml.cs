/*
 * Code-behind for a compiled XAML page that adds nothing to BaseJobPage except building its
 * markup.
 */
using TelnoTor.Mobile.MelleMex.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.CsNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CSGenerateAlarmNetPage : BaseJobPage
    {
        public CSGenerateAlarmNetPage()
        {
            // Generated from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
