/*
 * Declares a page derived from CustomizedBackButtonPage whose constructor only builds its
 * XAML-declared components.
 */
#pragma warning disable 1591

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard {
    
    
    public partial class AccrualBalancePage : global::TelnoTor.Mobile.MelleMex.Pages.CustomizedBackButtonPage {
        
        public AccrualBalancePage() {
            this.InitializeComponent();
        }
    }
}
#pragma warning restore 1591
