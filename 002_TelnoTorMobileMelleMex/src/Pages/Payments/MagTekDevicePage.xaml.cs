/*
 * Job page whose code-behind only loads its XAML layout and adds nothing beyond the base job page.
 */
using TelnoTor.Mobile.MelleMex.Pages;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.Payments
{
    public partial class MagTekDevicePage : BaseJobPage
    {
        public MagTekDevicePage()
        {
            InitializeComponent();
        }
    }
}
