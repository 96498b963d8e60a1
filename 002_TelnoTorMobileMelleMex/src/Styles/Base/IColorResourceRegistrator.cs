/*
 * Declares turning an IColorSet into a Xamarin.Forms ResourceDictionary of color resources.
 */
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.Base
{
    internal interface IColorResourceRegistrator
    {
        ResourceDictionary GetColorResources(IColorSet colorSet);
    }
}
