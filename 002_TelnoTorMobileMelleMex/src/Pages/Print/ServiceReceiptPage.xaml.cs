/*
 * Code-behind for a receipt page that adds one send toolbar item, with its command bound by name
 * to SendEmailCommand on the binding context.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Print;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Print
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceReceiptPage : BaseJobPage
    {
        public ServiceReceiptPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            var shareToolbarItem = new ToolbarItem
            {
                Text = Texts.ButtonSend,
            };

            // Only the command is bound here, with no IsEnabled binding, so the item's enabled
            // state is left to the bound command.
            shareToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(ServiceReceiptViewModel.SendEmailCommand));

            ToolbarItems.Add(shareToolbarItem);
        }
    }
}
