/*
 * Code-behind for a time card detail page, inheriting from CustomizedBackButtonPage, that builds
 * its layout from XAML.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard
{
    public partial class TimeCardDetailPage : CustomizedBackButtonPage
    {
        public TimeCardDetailPage()
        {
            // Loads the XAML markup; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
