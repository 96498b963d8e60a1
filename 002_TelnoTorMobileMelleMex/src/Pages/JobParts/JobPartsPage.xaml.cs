/*
 * Job parts page that loads its XAML and adds an Add toolbar button bound by name to its view
 * model's AddJobPartCommand.
 */
using TelnoTor.Mobile.MelleMex.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Texts = TelnoTor.Mobile.MelleMex.Resources.Texts;

namespace TelnoTor.Mobile.MelleMex.Pages.JobParts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobPartsPage : BaseJobPage
    {
        public JobPartsPage() => InitializeComponent();

        protected override void SetToolbarItems()
        {
            // The icon name goes through ThemizeImage before it is used.
            var addButton = new ToolbarItem
            {
                Text = Texts.ButtonAdd,
                Icon = "ic_add".ThemizeImage()
            };

            // The command can run only while the job allows new parts.
            addButton.SetBinding(MenuItem.CommandProperty, "AddJobPartCommand");
            // The binding resolves against the page's BindingContext; if that context has no
            // AddJobPartCommand, the button has no command.
            ToolbarItems.Add(addButton);
        }
    }
}
