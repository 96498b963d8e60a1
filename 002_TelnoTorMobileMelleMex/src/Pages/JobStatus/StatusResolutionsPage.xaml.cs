/*
 * Resolution picker page that adds a save toolbar button bound to the view model's save command;
 * tapping a resolution asks the view model to update the save button's state.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.JobStatus;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.JobStatus
{
    public partial class StatusResolutionsPage : CustomizedBackButtonPage
    {
        public StatusResolutionsPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            // Adds the base class's toolbar items first, so the save button comes after them.
            base.SetToolbarItems();

            var saveMenuItem = new ToolbarItem
            {
                Text = Texts.ButtonSave
            };
            saveMenuItem.SetBinding(MenuItem.CommandProperty, nameof(StatusResolutionsViewModel.SaveResolutionsCommand));
            ToolbarItems.Add(saveMenuItem);
        }

        /// <summary>
        /// The as-cast with ?. turns a tap into a no-op when the BindingContext is not a
        /// StatusResolutionsViewModel.
        /// </summary>
        void ResolutionItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            (BindingContext as StatusResolutionsViewModel)?.ChangeSaveButtonStateIfNeeded();
        }
    }
}
