/*
 * Job page for contacts that adds an Add toolbar button only when the client configuration allows
 * contact updates, wiring the button's tap to a bound command.
 */
using TelnoTor.Mobile.MelleMex.Extensions;
using Xamarin.Forms;
using XO = TelnoTor.Mobile.MelleMex.Resources.Texts;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{

    public partial class ContactsPage : BaseJobPage
    {
        public ContactsPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            if (Configuration.ClientOptions.AllowUpdateContact)
            {
                var addContact = new ToolbarItem
                {
                    Text = XO.ButtonAdd,
                    IconImageSource = "ic_add".ThemizeImage()
                };
                // The command is found by name on the page's binding context at runtime, so the
                // string must match that property's name.
                addContact.SetBinding(MenuItem.CommandProperty, "AddContactCommand");

                ToolbarItems.Add(addContact);
            }
        }
    }
}
