/*
 * Defers messages while the on-screen keyboard is up. ShowMessageIfKeyboardIsNotShown either runs
 * the caller's display action or stores the text as an UnshownMessageModel for the current
 * employee. ShowMessagesIfNotShown later replays the stored messages once the keyboard is hidden.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using System;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class PopupMessagesHelper
    {
        public static async Task ShowMessageIfKeyboardIsNotShown(string message,
            PostObjectNotifyOption type, Action showMessageAction)
        {
            if (DependencyService.Get<IKeyboardService>().IsKeyboardShown())
            {
                var unshownAlert = new UnshownMessageModel()
                    { Text = message, EmpNo = App.empNo, MessageType = type };
                // The message is stored instead of shown; nothing appears until
                // ShowMessagesIfNotShown runs with the keyboard hidden.
                await App.DataClient.Save(unshownAlert).ConfigureAwait(false);
            }
            else
            {
                showMessageAction.Invoke();
            }
        }

        public static async Task ShowMessagesIfNotShown()
        {
            bool isKeyboardShown = DependencyService.Get<IKeyboardService>().IsKeyboardShown();

            if (!isKeyboardShown)
            {
                var unshownMessages =
                    await App.DataClient.Get<UnshownMessageModel>(x => x.EmpNo == App.empNo);
                // Each stored message is shown as a toast, or as an alert for Alert and any other
                // type. It is then deleted from storage, with a five-second pause before the next
                // one.
                foreach (var unshowMessage in unshownMessages)
                {
                    if (unshowMessage.MessageType == PostObjectNotifyOption.Toast)
                    {
                        PopupService.ShowToast(unshowMessage.Text);
                    }
                    else if (unshowMessage.MessageType == PostObjectNotifyOption.Alert)
                    {
                        DependencyService.Get<ABackgroundPopupService>().ShowAlert(unshowMessage.Text);
                    }
                    else
                    {
                        DependencyService.Get<ABackgroundPopupService>().ShowAlert(unshowMessage.Text);
                    }
                    
                    await App.DataClient.Delete<UnshownMessageModel>(unshowMessage.Id);
                    await Task.Delay(5000);
                }
            }

            
        }
    }
}
