/*
 * Declares building control styles from a font size, a base Style and an IColorSet.
 */
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.Base
{
    internal interface IMultiThemeControlStyle
    {
        ResourceDictionary CreateControlsStyles(double fontSize, Style fixedBaseStyle, IColorSet colorSet);
    }
}
