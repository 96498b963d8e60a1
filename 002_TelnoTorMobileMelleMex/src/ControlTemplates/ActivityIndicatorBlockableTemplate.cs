/*
 * Extends the activity indicator layout with a translucent overlay that covers the whole page
 * while the bound context is busy, and a centred spinner above that overlay. The static helper
 * adds both views to any given AbsoluteLayout, and the subclass drops the content padding to 0.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ControlTemplates
{
    internal class ActivityIndicatorBlockableTemplate : ActivityIndicatorTemplate
    {
        protected override void AddActivityIndicatorView()
        {
            AddBlockableActivityIndicator(CreateActivityIndicator(), this);
        }

        public static void AddBlockableActivityIndicator(View activityIndicator, AbsoluteLayout template)
        {
            // With InputTransparent false, the overlay takes touches while it is visible, so the
            // content beneath it cannot be used while IsBusy is true.
            var blockRectangle = new AbsoluteLayout
            {
                InputTransparent = false,
                BackgroundColor = AppStyles.ColorSet.BlockedContent,
                Opacity = 0.1
            };
            blockRectangle.SetBinding(IsVisibleProperty, new TemplateBinding("BindingContext.IsBusy"));
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty,
                new TemplateBinding("BindingContext.IsActivity"));
            // Children added later draw on top, so the overlay goes in before the spinner; bounds
            // 0,0,1,1 with All flags stretch it over the whole layout.
            template.Children.Add(blockRectangle, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            template.Children.Add(activityIndicator, new Rectangle(0.5, 0.5, AutoSize, AutoSize),
                AbsoluteLayoutFlags.PositionProportional);
        }
    }

    internal class ActivityIndicatorBlockableWithoutPagePaddingTemplate : ActivityIndicatorBlockableTemplate
    {
        protected override int ContentPresenterPadding => 0;
    }
}
