/*
 * Offers one command that opens the card reader through the platform's ICardReaderServcie and
 * shows the returned status in an alert.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Payments
{
    class MagTekDeviceViewModel : JobStateBaseViewModel
    {

        public ICommand ConnectCommand
        {
            get
            {
                return GetThrottledCommand(async () => { await ConnectToDevice(); });
            }
        }

        public async Task ConnectToDevice()
        {
            // OpenDevice is called synchronously, and its result is only displayed, never checked.
            var status = DependencyService.Get<ICardReaderServcie>().OpenDevice();
            await PopupService.ShowAlert("Status", "Connection...." + status.ToString(), "Ok");
        }
    }
}
