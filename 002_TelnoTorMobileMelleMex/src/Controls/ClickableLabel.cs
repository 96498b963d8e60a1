/*
 * A label that, when CopyTextOnLongTap is true, copies its text to the clipboard on a long press
 * and shows a toast with a shortened preview of it. The long-press command and touch effect are
 * attached later on the main thread, not inside the constructor. A press counter decides whether
 * the toast appears on iOS.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Effects;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class ClickableLabel : Label
    {
        public bool CopyTextOnLongTap
        {
            get => (bool)GetValue(CopyTextOnLongTapProperty);
            set
            {
                if (CopyTextOnLongTap == value)
                {
                    return;
                }

                SetValue(CopyTextOnLongTapProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Maximum number of characters of the text shown in the toast preview.
        /// </summary>
        private readonly int _toastTextLength = 50;
        /// <summary>
        /// Starts at 1, so on iOS the toast appears on the first, third, fifth long press and so
        /// on.
        /// </summary>
        private int _clickIndex = 1;

        public ClickableLabel()
        {
            MainThread.BeginInvokeOnMainThread(SetupUi);
        }

        private void SetupUi()
        {
            TouchEffect.SetLongPressCommand(this, new Command(async () => await LongPressAsync()));
            var longTouchEffect = new TouchEffect();
            Effects.Add(longTouchEffect);
        }

        private async
         Task
         LongPressAsync()
        {
            // When copying is off or there is no text, nothing is copied and the counter does not
            // advance.
            if (!CopyTextOnLongTap || Text == null)
            {
                return;
            }

            await Clipboard.SetTextAsync(Text);

            // An 80-character text becomes its first 50 characters followed by " ... ", and a
            // 20-character text is shown whole.
            var myText = Text.Length > _toastTextLength ? Text.Substring(0, _toastTextLength) + " ... " : Text;
            // On platforms other than iOS, every long press shows a toast, because the counter
            // check applies only on iOS.
            if (_clickIndex % 2 != 0 || Device.RuntimePlatform != Device.iOS)
            {
                PopupService.ShowToast(string.Format(Texts.LabelCopyTextMessage, myText));
            }

            _clickIndex++;
        }

        public static readonly BindableProperty CopyTextOnLongTapProperty =
            BindableProperty.Create("CopyTextOnLongTap", typeof(bool), typeof(ClickableLabel), false);
    }
}
