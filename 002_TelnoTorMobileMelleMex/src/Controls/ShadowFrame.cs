/*
 * A Frame subclass that adds no members; its constructor only calls the base Frame constructor,
 * keeping Frame defaults.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class ShadowFrame : Frame
    {
        #region *** Constructors ***
        public ShadowFrame() : base()
        {
        }
        #endregion
    }
}
