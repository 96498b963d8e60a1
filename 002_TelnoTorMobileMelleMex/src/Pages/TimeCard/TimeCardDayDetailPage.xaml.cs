/*
 * Declares a page derived from CustomizedBackButtonPage; its constructor does nothing beyond
 * building the XAML-declared components.
 */
#pragma warning disable 1591

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard {
    
    
    public partial class TimeCardDayDetailPage : global::TelnoTor.Mobile.MelleMex.Pages.CustomizedBackButtonPage {
        
        public TimeCardDayDetailPage() {
            this.InitializeComponent();
        }
    }
}
#pragma warning restore 1591
