using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled value whose text is copied to the clipboard on a long press.
    /// </summary>
    public class FixedTitleClickableLabel : FixedTitleLabel
    {
        protected override Label GetLabel() => new ClickableLabel { CopyTextOnLongTap = true };
    }
}
