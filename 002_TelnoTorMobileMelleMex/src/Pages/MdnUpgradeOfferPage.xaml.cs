/*
 * Adds a submit toolbar button whose command is bound by name, after the XAML layout loads.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    public partial class MdnUpgradeOfferPage : CustomizedBackButtonPage
    {
        public MdnUpgradeOfferPage()
        {
            InitializeComponent();

            var submitItem = new ToolbarItem
            {
                Text = Texts.ButtonSubmit
            };
            // The path resolves against the page's binding context, so the button stays without a
            // command until that context exposes SubmitOfferCommand.
            submitItem.SetBinding(MenuItem.CommandProperty, "SubmitOfferCommand");
            ToolbarItems.Add(submitItem);
        }
    }
}
