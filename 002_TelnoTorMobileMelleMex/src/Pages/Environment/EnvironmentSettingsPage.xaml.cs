/*
 * Toggling a switch on calls Switch_OnToggled, which takes the first switched-on item as the
 * current environment and stores its Id. A later toggle on a different Id calls ChangeEnvironment,
 * which asks for confirmation and either activates the model through the view model or sets its
 * IsActive back to false.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.ViewModels.Environment;

namespace TelnoTor.Mobile.MelleMex.Pages.Environment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnvironmentSettingsPage : BasePage
    {
        /// <summary>
        /// Cleared once the first switched-on item is seen, so that item is only recorded and not
        /// prompted for.
        /// </summary>
        bool firsttime = true;
        int id = -1;
        public EnvironmentSettingsPage()
        {
            InitializeComponent();
        }

        void Switch_OnToggled(object sender, EventArgs e)
        {
            var model = ((Switch)sender).BindingContext as EnvironmentSettingsModel;

            if (BindingContext is EnvironmentSettingsViewModel && ((ToggledEventArgs)e).Value && !firsttime)
            {
                // Skips the prompt when the item switched on is the recorded one, e.g. id 2
                // toggled on while id is 2.
                if (model != null && id != model.Id)
                    ChangeEnvironment(model);
            }
            else if (BindingContext is EnvironmentSettingsViewModel && ((ToggledEventArgs)e).Value && firsttime)
            {
                firsttime = false;
                if (model != null) id = model.Id;
            }
        }


        /// <summary>
        /// Asks if the User wants to change environment
        /// </summary>
        async Task ChangeEnvironment(EnvironmentSettingsModel model)
        {
            if (await DisplayAlert("Change Environment", $"Are you sure you want to change the application to point to the " +
                $" {model.Name} environment?", "Yes", "No"))
            {
                ((EnvironmentSettingsViewModel)BindingContext).ChangeActive(model, true);
                id = model.Id;
            }
            else
            {
                // A declined change turns this item's IsActive back off.
                model.IsActive = false;
            }
        }
    }
}
