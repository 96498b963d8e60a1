/*
 * Starts a phone call through the platform dialer and asks the user to confirm first unless the
 * caller opts out; blank numbers are ignored.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.Interfaces;
using Xamarin.Forms;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    class DialHelper
    {
        public static async Task Dial(string number, bool skipAskToDial = false)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                return;
            }

            // When skipAskToDial is true the Yes/No dialog is never shown; otherwise the call goes
            // ahead only if the user answers yes.
            bool performCalling = skipAskToDial || await PopupService.ShowDialogYesNo(Texts.FixedTitleWithLabelAndPhoneDialNumber,
                string.Format(Texts.FixedTitleWithLabelAndPhoneCallToNumber, number));

            if (performCalling)
            {
                var dialer = DependencyService.Get<IDialer>();
                dialer.Dial(number);
            }
        }

        /// <summary>
        /// Dials the phone number.
        /// </summary>
        /// <param name="number"></param>
        public static async Task TryDial(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                return;
            }

            // This path always shows the confirmation dialog, because skipAskToDial keeps its
            // false default.
            await Dial(number);
        }
    }
}
