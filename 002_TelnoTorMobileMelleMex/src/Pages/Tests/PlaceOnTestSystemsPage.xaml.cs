/*
 * A job-flow page that styles its systems list header and adds a toolbar Next button whose command
 * and enabled state come from the page's binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Pages.Tests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceOnTestSystemsPage : BaseJobPage
    {
        public PlaceOnTestSystemsPage()
        {
            InitializeComponent();
            // The header field is only assigned by InitializeComponent, so styling must come after
            // it.
            systemsListHeader.SetStyleWithClass(StyleKeys.LayoutHeaderStyle);
        }

        protected override void SetToolbarItems()
        {
            // The base toolbar items are added first, so Next appears after them.
            base.SetToolbarItems();

            var nextButton = new ToolbarItem
            {
                Text = Texts.ButtonNext
            };
            nextButton.SetBinding(MenuItem.CommandProperty, "PlaceOnTestCommand");
            // These string paths resolve against the BindingContext, so Next stays disabled until
            // IsValid is true.
            nextButton.SetBinding(MenuItem.IsEnabledProperty, "IsValid");

            ToolbarItems.Add(nextButton);
        }
    }
}
