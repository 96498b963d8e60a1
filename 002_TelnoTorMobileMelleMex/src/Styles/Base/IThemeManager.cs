/*
 * Declares per-Theme lookups of a full ResourceDictionary and of its IColorSet.
 */
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.Base
{
    internal interface IThemeManager
    {
        ResourceDictionary GetResourcesForTheme(Theme theme);

        IColorSet GetColorSetByTheme(Theme theme);
    }
}
