/*
 * Declares a page derived from BasePage that builds its XAML-declared components and adds one OK
 * toolbar button. SetToolbarItems first lets the base class add its items, then appends OK, whose
 * tap awaits BackAsync on the binding context.
 */
#pragma warning disable 1591

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard {
    
    
    public partial class TimeCardDetailOtherHoursPage : global::TelnoTor.Mobile.MelleMex.Pages.BasePage {
        
        public TimeCardDetailOtherHoursPage() {
            this.InitializeComponent();
        }
        protected override void SetToolbarItems() {
            base.SetToolbarItems();
            
            global::Xamarin.Forms.ToolbarItem item_OK = new global::Xamarin.Forms.ToolbarItem(TelnoTor.Mobile.MelleMex.Resources.Texts.ButtonOK, null, new System.Action(async () => {
                    // The `as` cast yields null when the binding context is missing or not a
                    // BaseNavigationViewModel, and then the tap does nothing.
                    TelnoTor.Mobile.MelleMex.ViewModels.BaseNavigationViewModel safeBindingContext = this.BindingContext as TelnoTor.Mobile.MelleMex.ViewModels.BaseNavigationViewModel;
                    if (safeBindingContext != null) {
                        await safeBindingContext.BackAsync();
                    }
                }), global::Xamarin.Forms.ToolbarItemOrder.Default, 0);
            this.ToolbarItems.Add(item_OK);
        }
    }
}
#pragma warning restore 1591
