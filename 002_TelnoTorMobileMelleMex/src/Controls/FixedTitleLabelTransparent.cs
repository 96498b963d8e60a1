/*
 * A FixedTitleLabel subclass, visible only inside this assembly, that adds no members of its own.
 */
namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class FixedTitleLabelTransparent : FixedTitleLabel
    {
        #region *** Constructors ***
        public FixedTitleLabelTransparent() : base()
        {
        }
        #endregion
    }
}
