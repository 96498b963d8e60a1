/*
 * A FixedTitleLabel that takes its title style from StyleKeys.SystemInTestCellTitleTitleStyle.
 */
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class SystemInTestCellTitle : FixedTitleLabel
    {
        protected override string TitleStyleKey => StyleKeys.SystemInTestCellTitleTitleStyle;
    }
}
