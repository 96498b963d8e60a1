/*
 * Builds a XAML-defined page and adds one toolbar item whose command is bound to the page's
 * binding context.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Print
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class LiftInspectionPdfPage : BasePage
    {
        public LiftInspectionPdfPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            // The base items are added first, so this item comes after them.
            base.SetToolbarItems();
            var toolbarItem = new ToolbarItem { Text = Texts.LiftInspectionViewerEmail };
            // The string path is resolved against the page's BindingContext, so that object must
            // expose MailCommand.
            toolbarItem.SetBinding(MenuItem.CommandProperty, "MailCommand");
            ToolbarItems.Add(toolbarItem);
        }
    }
}
