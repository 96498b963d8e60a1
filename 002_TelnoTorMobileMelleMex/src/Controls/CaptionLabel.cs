/*
 * A Label subclass that adds no members; its constructor only calls the base Label constructor.
 */
using Xamarin.Forms;

using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class CaptionLabel : Label
    {
        #region *** Constructors ***
        public CaptionLabel() : base()
        {
        }
        #endregion
    }
}
