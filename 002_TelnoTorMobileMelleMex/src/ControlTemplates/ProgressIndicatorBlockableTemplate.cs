/*
 * Progress template with zero content padding that places its activity indicator through
 * ActivityIndicatorBlockableTemplate's static helper instead of the default view.
 */
using IntelliAbb.Xamarin.Controls;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ControlTemplates
{
    class ProgressIndicatorBlockableTemplate : ProgressIndicatorTemplate
    {
        protected override int ContentPresenterPadding => 0;

        protected override void AddActivityIndicatorView()
        {
            var activityIndicator = CreateActivityIndicator();
            ActivityIndicatorBlockableTemplate.AddBlockableActivityIndicator(activityIndicator, this);
        }
    }
}
