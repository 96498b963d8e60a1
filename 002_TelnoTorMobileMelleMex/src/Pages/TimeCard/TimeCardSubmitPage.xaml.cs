/*
 * Page with a toolbar Submit button whose command is bound by name to SubmitCommand on the binding
 * context.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeCardSubmitPage : CustomizedBackButtonPage
    {
        public TimeCardSubmitPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            // Calling the base first keeps any toolbar items it adds, so Submit comes after them.
            base.SetToolbarItems();
            var submitToolbarItem = new ToolbarItem {Text = Texts.ButtonSubmit};
            // The path is resolved against the page's BindingContext at runtime, so the context
            // must expose a SubmitCommand property.
            submitToolbarItem.SetBinding(MenuItem.CommandProperty, "SubmitCommand");
            ToolbarItems.Add(submitToolbarItem);
        }
    }
}
