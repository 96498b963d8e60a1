/*
 * Page code-behind, derived from CustomizedBackButtonPage, whose constructor only loads the page's
 * XAML layout.
 */
namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard
{
    public partial class RmrCommissionPage : global::TelnoTor.Mobile.MelleMex.Pages.CustomizedBackButtonPage
    {
        public RmrCommissionPage()
        {
            // Builds the controls declared in XAML; they cannot be used before this runs.
            InitializeComponent();
        }
    }
}
