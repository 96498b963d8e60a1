/*
 * Job page for site notes that adds an Add toolbar button only when client options allow contact
 * updates, and binds that button's tap to a command by name.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiteNotesPage : BaseJobPage
    {
        public SiteNotesPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            // When contact updates are disallowed, no Add button is created at all.
            if (!Configuration.ClientOptions.AllowUpdateContact)
            {
                return;
            }

            var addButton = new ToolbarItem
            {
                Text = Texts.ButtonAdd,
                Icon = (FileImageSource) "ic_add".ThemizeImage()
            };

            // The path is a string, so a command missing under this name leaves the button without
            // a command.
            addButton.SetBinding(MenuItem.CommandProperty, "TransitToAddSiteNoteCommand");
            ToolbarItems.Add(addButton);
        }
    }
}
