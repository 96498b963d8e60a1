/*
 * Single-editor page for a receipt email address: it loads its XAML layout, labels its toolbar
 * action with the localized Done text and shows an email keyboard.
 */
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendReceiptAddEditEmailPage : SingleEditorPage
    {
        public override string ToolbarItemName => Texts.ButtonDone;

        public SendReceiptAddEditEmailPage()
        {
            InitializeComponent();

            PageLayout.Keyboard = Keyboard.Email;
        }
    }
}
