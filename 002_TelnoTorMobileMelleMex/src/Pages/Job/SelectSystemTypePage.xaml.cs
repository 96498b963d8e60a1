/*
 * Job page whose only added behavior is a toolbar button bound to a command on the page's binding
 * context.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSystemTypePage : BaseJobPage
    {
        public SelectSystemTypePage()
        {
            this.InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            var toolbarItemMarchOut = new ToolbarItem()
            {
                Text = Texts.ButtonNotListed
            };
            // The command is found by property name on the BindingContext at runtime, so renaming
            // that view-model property silently leaves the button without a command.
            toolbarItemMarchOut.SetBinding(ToolbarItem.CommandProperty, "OpenFreeEntryPageCommand");
            ToolbarItems.Add(toolbarItemMarchOut);
        }
    }
}
