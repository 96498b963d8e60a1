/*
 * Code-behind for a Xamarin.Forms page deriving from CustomizedBackButtonPage, whose XAML is
 * compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendEmailPage : CustomizedBackButtonPage
    {
        public SendEmailPage() {
            // Builds the controls declared in this page's XAML.
            InitializeComponent();
        }
    }
}
