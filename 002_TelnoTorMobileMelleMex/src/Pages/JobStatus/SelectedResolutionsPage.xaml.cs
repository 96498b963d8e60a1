/*
 * Extends the base page's toolbar with one button whose command, label and icon are all bound to
 * the page's binding context, so the view model decides what the button does and shows.
 */
using TelnoTor.Mobile.MelleMex.Converters.Toolbar;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MenuItem = Xamarin.Forms.MenuItem;

namespace TelnoTor.Mobile.MelleMex.Pages.JobStatus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectedResolutionsPage : CustomizedBackButtonPage
    {
        public SelectedResolutionsPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            // Base items are added first, so this button appears after them.
            base.SetToolbarItems();

            var addResolutionsButton = new ToolbarItem
            {
                CommandParameter = ActionTitleConsts.AddResolutions
            };

            addResolutionsButton.SetBinding(MenuItem.CommandProperty, "AddResolutionsCommand");
            // Label and icon both come from the same ToolbarItemButtonStatus value through
            // separate converters, so they change together.
            addResolutionsButton.SetBinding(MenuItem.TextProperty, "ToolbarItemButtonStatus", converter: new ToolbarItemStatusTextConverter());
            addResolutionsButton.SetBinding(MenuItem.IconProperty, "ToolbarItemButtonStatus", converter: new ToolbarItemStatusIconConverter());

            ToolbarItems.Add(addResolutionsButton);
        }
    }
}
