/*
 * Declares creating an IColorSet for a given Theme enum value.
 */
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;

namespace TelnoTor.Mobile.MelleMex.Styles.Base
{
    internal interface IColorSetFactory
    {
        IColorSet CreateColorSet(Theme theme);
    }
}
