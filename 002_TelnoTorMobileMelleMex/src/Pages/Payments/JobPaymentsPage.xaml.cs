/*
 * Job page that fills the base page's toolbar hook with one themed add button, whose command comes
 * from the binding context rather than from this page.
 */
using TelnoTor.Mobile.MelleMex.Extensions;
using Xamarin.Forms;
using Texts = TelnoTor.Mobile.MelleMex.Resources.Texts;

namespace TelnoTor.Mobile.MelleMex.Pages.Payments
{
    public partial class JobPaymentsPage : BaseJobPage
    {
        public JobPaymentsPage() => InitializeComponent();

        protected override void SetToolbarItems()
        {
            var addButton = new ToolbarItem
            {
                Text = Texts.ButtonAdd,
                Icon = "ic_add".ThemizeImage()
            };

            // The string path fails silently if the binding context has no AddPaymentCommand,
            // leaving the button inert.
            addButton.SetBinding(MenuItem.CommandProperty, "AddPaymentCommand");
            ToolbarItems.Add(addButton);
        }
    }
}
