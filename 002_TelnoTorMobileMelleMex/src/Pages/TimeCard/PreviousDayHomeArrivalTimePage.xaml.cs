/*
 * Code-behind for a time-card page that builds its compiled XAML and adds one toolbar item whose
 * command and icon bind to AddTimeCommand and ToolbarIcon on the page's binding context.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreviousDayHomeArrivalTimePage : BaseJobPage
    {
        public PreviousDayHomeArrivalTimePage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            ToolbarItem toolbarItem = new ToolbarItem();
            // Both bindings follow BindingContext, so the item updates when the context or these
            // properties change.
            toolbarItem.SetBinding(MenuItem.CommandProperty, "AddTimeCommand");
            toolbarItem.SetBinding(MenuItem.IconProperty, "ToolbarIcon");

            this.ToolbarItems.Add(toolbarItem);
        }
    }
}
