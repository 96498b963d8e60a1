/*
 * Receipt page for a job that keeps the base toolbar and appends one Next button wired to the
 * email-sending command.
 */
using TelnoTor.Mobile.MelleMex.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendReceiptPage : BaseJobPage
    {
        public SendReceiptPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            // Called first so the base items stay ahead of the Next button.
            base.SetToolbarItems();

            var addEmailItem = new ToolbarItem()
            {
                Text = Texts.ButtonNext,
            };
            // Bound by name, so the page's BindingContext must expose SendEmailCommand.
            addEmailItem.SetBinding(ToolbarItem.CommandProperty, "SendEmailCommand");
            ToolbarItems.Add(addEmailItem);
        }
    }
}
