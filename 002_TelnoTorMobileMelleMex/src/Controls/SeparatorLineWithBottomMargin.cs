/*
 * A SeparatorLine subclass with no added members; its constructor only calls the SeparatorLine
 * constructor.
 */
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class SeparatorLineWithBottomMargin : SeparatorLine
    {
        #region *** Constructors ***
        public SeparatorLineWithBottomMargin() : base()
        {
        }
        #endregion
    }
}
