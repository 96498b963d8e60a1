/*
 * Declares building, with no inputs, a ResourceDictionary of converters.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.Base
{
    internal interface IConverterResourceRegistrator
    {
        ResourceDictionary GetConvertorResources();
    }
}
