/*
 * Finds the nearest ancestor whose BindingContext is a BaseViewModel and returns that view model.
 */
using TelnoTor.Mobile.MelleMex.ViewModels;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class ElementHelper
    {
        public static BaseViewModel GetParentPageViewModel(this Xamarin.Forms.Element visualElement)
        {
            // The element's own context is used only when it has no parent.
            var parentPage = visualElement.Parent ?? visualElement;

            while (parentPage != null && !(parentPage.BindingContext is BaseViewModel))
            {
                parentPage = parentPage.Parent;
            }

            return (parentPage?.BindingContext as BaseViewModel);
        }
    }
}
