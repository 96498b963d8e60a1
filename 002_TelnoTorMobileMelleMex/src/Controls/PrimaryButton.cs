/*
 * A LinkButton subclass with no members, so it inherits everything from LinkButton and
 * ExtendedButton.
 */
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class PrimaryButton : LinkButton
    {
        #region *** Constructors ***
        public PrimaryButton() : base()
        {
        }
        #endregion
    }
}
