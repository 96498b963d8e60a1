/*
 * Code-behind for a compiled XAML page that adds a save button to the toolbar items set by
 * BaseJobPage. It also gives subclasses the layout control through PageLayout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleEditorPage : BaseJobPage
    {
        public virtual string ToolbarItemName { get => MelleMex.Resources.Texts.ButtonSave; }

        protected Controls.AddEditFieldPageLayout PageLayout { get { return this.layout; } }

        public SingleEditorPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            // Calling the base first keeps its toolbar items, so the save item is added after
            // them.
            base.SetToolbarItems();

            var saveItem = new ToolbarItem { Text = ToolbarItemName };
            // The SaveCommand path is resolved against the item's binding context.
            saveItem.SetBinding(ToolbarItem.CommandProperty, "SaveCommand");

            ToolbarItems.Add(saveItem);
        }
    }
}
