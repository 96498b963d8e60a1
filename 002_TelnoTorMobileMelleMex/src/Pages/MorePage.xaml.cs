/*
 * Sets up a compiled XAML page without a navigation back button and colours the log-out field's
 * label red.
 */
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePage : AppUpdateNotifierBasePage
    {
        public MorePage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            // Runs after InitializeComponent, which must first create logOutField.
            logOutField.LabelView.TextColor = AppStyles.ColorSet.RedColor;
        }
    }
}
