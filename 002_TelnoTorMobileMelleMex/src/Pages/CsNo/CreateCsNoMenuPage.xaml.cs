/*
 * Page code-behind deriving from BaseJobPage whose constructor just loads its XAML layout.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Pages.CsNo
{
    public partial class CreateCsNoMenuPage : BaseJobPage
    {
        public CreateCsNoMenuPage()
        {
            // Creates the controls declared in the paired XAML, so run it before touching them.
            InitializeComponent();
        }
    }
}
