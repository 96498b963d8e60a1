/*
 * Activity indicator template that adds a progress bar whose value and visibility follow the
 * templated parent's BindingContext.Progress and IsProgress through TemplateBinding, placed with
 * the app resource progressBottomBarPadding.
 */
using System.Linq;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ControlTemplates
{
    class ProgressIndicatorTemplate : ActivityIndicatorTemplate
    {
        public ProgressIndicatorTemplate()
        {
            // Runs after the base constructor, so the bar is added after the base's children and
            // draws above them.
            this.AddProgressBar();
        }

        protected void AddProgressBar()
        {
            var progressBar = new ProgressBar
            {
                Margin = (Thickness)Xamarin.Forms.Application.Current.Resources["progressBottomBarPadding"],
                VerticalOptions = LayoutOptions.End
            };

            progressBar.SetBinding(ProgressBar.ProgressProperty, new TemplateBinding("BindingContext.Progress"));
            progressBar.SetBinding(IsVisibleProperty, new TemplateBinding("BindingContext.IsProgress"));
            
            // Proportional bounds 0,0,1,1 with AbsoluteLayoutFlags.All stretch the bar's box over
            // the whole layout.
            this.Children.Add(progressBar, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }
    }
}
