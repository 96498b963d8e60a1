/*
 * Adds a Done toolbar button that closes the modal through the page's view model.
 */
using TelnoTor.Mobile.MelleMex.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.JobStatus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusNotificationsPage : BasePage
    {
        public StatusNotificationsPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            // Base items come first, and Done is appended after them with priority 0.
            base.SetToolbarItems();

            var doneModal = new ToolbarItem("Done", null, async () => 
            {
                // If the binding context is not a BaseNavigationViewModel, tapping Done does
                // nothing.
                if (BindingContext is BaseNavigationViewModel viewModel)
                { await viewModel.CloseModalAsync(); }
            }, ToolbarItemOrder.Default, 0);

            ToolbarItems.Add(doneModal);
        }
    }
}
