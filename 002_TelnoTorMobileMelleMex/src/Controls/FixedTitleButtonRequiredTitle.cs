/*
 * Variant whose underline starts at the left edge and whose control lets touches pass through.
 */
using TelnoTor.Mobile.MelleMex.Extensions;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class FixedTitleButtonRequiredTitle : FixedTitleButtonRequired
    {
        protected override void CreateUnderline()
        {
            base.CreateUnderline();

            // Undoes the parent's padding indent.
            Underline.ModifyMargin(ThicknessSide.Left, 0);
        }

        protected override void CreateControl()
        {
            base.CreateControl();

            Control.InputTransparent = true;
        }
    }
}
