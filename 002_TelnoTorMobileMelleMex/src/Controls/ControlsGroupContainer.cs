/*
 * A StackLayout subclass that adds no members, so it lays out children exactly as StackLayout
 * does.
 */
using Xamarin.Forms;

using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class ControlsGroupContainer : StackLayout
    {

        #region *** Constructors ***
        public ControlsGroupContainer() : base()
        {
        }
        #endregion
    }
}
