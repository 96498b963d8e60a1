/*
 * Code-behind for a XAML page derived from BasePage, whose constructor only loads the compiled
 * XAML layout.
 */
using TelnoTor.Mobile.MelleMex.Cells;
using TelnoTor.Mobile.MelleMex.ViewModels.SendImage;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.SendImage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectImageDescriptionPage : BasePage
    {
        public SelectImageDescriptionPage()
        {
            // Builds the page's controls from the XAML markup; without this call the page would
            // render empty.
            InitializeComponent();
        }
    }
}
