/*
 * Code-behind for a XAML page based on BasePage. Its constructor only loads the compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Base
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseDocPreviewPage : BasePage
    {
        public BaseDocPreviewPage()
        {
            InitializeComponent();
        }
    }
}
