/*
 * Wraps a content view so that a tap anywhere on it calls OnTapped, which subclasses override.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
    public class CustomContentView : ContentView
    {
        public CustomContentView()
        {
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(o => OnTapped())
            });
        }

        /// <summary>
        /// Does nothing here, so taps are ignored unless overridden.
        /// </summary>
        protected virtual void OnTapped()
        {
        }
    }
}
