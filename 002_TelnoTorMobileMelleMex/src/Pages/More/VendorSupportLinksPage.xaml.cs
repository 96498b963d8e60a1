/*
 * Code-behind for a page whose only work is loading its compiled XAML, so its layout and content
 * are defined in the markup.
 */
using TelnoTor.Mobile.MelleMex.Cells;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.More;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.More
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorSupportLinksPage : AppUpdateNotifierBasePage
    {
        public VendorSupportLinksPage()
        {
            InitializeComponent();
        }
    }
}
