/*
 * Builds the place-on-test job page and adds a submit-test button after the toolbar items set up
 * by the base job page, binding the button's command and enabled state by property name to the
 * view model.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Tests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceOnTestPage : BaseJobPage
    {
        #region Ctor

        public PlaceOnTestPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Setup

        protected override void SetToolbarItems()
        {
            // Called first so this button is appended after the base page's toolbar items and does
            // not replace them.
            base.SetToolbarItems();
            var submitTestToolbarItem = new ToolbarItem
            {
                Text = Texts.PutOnTestSubmitTest
            };
            submitTestToolbarItem.SetBinding(ToolbarItem.CommandProperty, nameof(PlaceOnTestViewModel.SubmitTestCommand));
            // Keeps the button disabled while the view model's IsValid is false.
            submitTestToolbarItem.SetBinding(ToolbarItem.IsEnabledProperty, nameof(PlaceOnTestViewModel.IsValid));
            ToolbarItems.Add(submitTestToolbarItem);
        }

        #endregion
    }
}
