/*
 * Builds a page whose toolbar keeps the base page's items and appends a Save button bound to the
 * binding context's SaveCommand.
 */
namespace TelnoTor.Mobile.MelleMex.Pages.Systems
{
    using Xamarin.Forms;

    using Resources;

    public partial class ZoneEquipmentLocationsPage : BaseJobPage
    {
        public ZoneEquipmentLocationsPage() => InitializeComponent();

        protected override void SetToolbarItems()
        {
            // Runs before the Add below, so Save lands after whatever the base adds.
            base.SetToolbarItems();

            var item = new ToolbarItem { Text = Texts.ButtonSave };
            item.SetBinding(MenuItem.CommandProperty, "SaveCommand");

            ToolbarItems.Add(item);
        }
    }
}
