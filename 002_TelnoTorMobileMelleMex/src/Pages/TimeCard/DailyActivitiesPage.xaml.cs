/*
 * Xamarin.Forms page whose content is defined entirely in its XAML partial class.
 */
using TelnoTor.Mobile.MelleMex.Cells;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard
{
    public partial class DailyActivitiesPage : CustomizedBackButtonPage
    {        
        public DailyActivitiesPage()
        {
            // Builds the XAML-declared controls, which stay null until this call runs.
            InitializeComponent();
        }
    }
}
