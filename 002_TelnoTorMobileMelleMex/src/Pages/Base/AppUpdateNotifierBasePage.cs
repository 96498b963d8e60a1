/*
 * Each time the page appears, it asks a MoreStateBaseViewModel binding context to check for an app
 * update; any other binding context is ignored.
 */
using TelnoTor.Mobile.MelleMex.ViewModels;

namespace TelnoTor.Mobile.MelleMex.Pages.Base
{
    public class AppUpdateNotifierBasePage : BasePage
    {
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is MoreStateBaseViewModel viewModel)
                await viewModel.CheckAppUpdate();
        }
    }
}
