/*
 * Waits in the background for the data client's database to be ready, polling every 300 ms. It
 * then shows, on the main thread, whichever start view model the application state service picks.
 * IsBusy stays true until that view model is shown.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    public class StartupViewModel : BaseViewModel
    {
        public StartupViewModel()
        {
            IsBusy = true;

            Task.Run(async () =>
            {
                // The null-conditional keeps polling while the data client is still null. There is
                // no timeout.
                while (App.DataClient?.IsDataBaseReady != true)
                {
                    await Task.Delay(300).ConfigureAwait(false);
                }

                // Navigation has to run on the UI thread, so the work is handed back to it from
                // the background task.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ShowViewModelAsync(ApplicationStateService.GetStartupViewModel());
                    IsBusy = false;
                });
            });
        }
    }
}
