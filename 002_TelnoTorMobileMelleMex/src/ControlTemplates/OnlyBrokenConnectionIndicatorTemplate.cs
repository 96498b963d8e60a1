/*
 * Activity indicator template whose indicator view is left out by overriding its hook with an
 * empty body.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ControlTemplates
{
    class OnlyBrokenConnectionIndicatorTemplate : ActivityIndicatorTemplate
    {
        protected override void AddActivityIndicatorView()
        {
        }
    }
}
