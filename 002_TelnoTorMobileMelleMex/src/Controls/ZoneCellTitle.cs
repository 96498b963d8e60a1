/*
 * Uses the same title style key as SystemInTestCellTitle, but makes the title column star-sized so
 * that it fills the remaining width.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class ZoneCellTitle : FixedTitle
    {
        protected override string TitleStyleKey => StyleKeys.SystemInTestCellTitleTitleStyle;

        public override GridLength TitleColumnWidthType => GridLength.Star;
    }
}
