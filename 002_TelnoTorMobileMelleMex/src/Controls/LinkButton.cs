/*
 * An ExtendedButton subclass with no added members; its constructor only calls the ExtendedButton
 * constructor.
 */
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class LinkButton : ExtendedButton
    {
        #region *** Constructors ***
        public LinkButton() : base()
        {
        }
        #endregion
    }
}
