/*
 * Wraps page content in an AbsoluteLayout that lays a no-internet banner and a spinner over it.
 * The constructor adds the ContentPresenter first, then the banner, then the indicator, so each
 * later child draws above the earlier ones. The banner's visibility follows App.isOnline and is
 * refreshed on each ConnectivityChanged event of the resolved essentials service. The spinner runs
 * while the templated parent's BindingContext.IsActivity is true.
 */
using System;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ControlTemplates
{
    internal class ActivityIndicatorTemplate : AbsoluteLayout
    {
        private Label label;

        /// <summary>
        /// Read from the base constructor, so an override runs before any subclass constructor body
        /// and cannot rely on fields set there.
        /// </summary>
        protected virtual int ContentPresenterPadding => Dimensions.PagePadding;

        public ActivityIndicatorTemplate()
        {
            Children.Add(new ContentPresenter
            {
                Padding = ContentPresenterPadding
            }, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            AddBrokenConnectionIndicator();
            // Virtual and called last, so a subclass can change how the indicator is added while
            // it still draws above the content and the banner.
            AddActivityIndicatorView();
        }

        ~ActivityIndicatorTemplate()
        {
            DependencyResolutionManager.Resolve<IXamarinEssentialsService>().ConnectivityChanged -= OnConnectivityChanged;
        }

        protected virtual void AddActivityIndicatorView()
        {
            var activityIndicator = CreateActivityIndicator();
            Children.Add(activityIndicator, new Rectangle(0.5, 0.5, AutoSize, AutoSize), AbsoluteLayoutFlags.PositionProportional);
        }

        protected View CreateActivityIndicator()
        {
            var activityIndicator = new ActivityIndicator
            {
                IsVisible = true
            };
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty,
                new TemplateBinding("BindingContext.IsActivity"));

            return activityIndicator;
        }

        protected void AddBrokenConnectionIndicator()
        {
            // The key connectionIndicatorBottomPadding must exist in the application resources or
            // this lookup throws; InputTransparent lets touches pass through the banner to the
            // content below.
            label = new Label
            {
                IsVisible = !App.isOnline,
                Margin = (Thickness) Application.Current.Resources["connectionIndicatorBottomPadding"],
                VerticalOptions = LayoutOptions.End,
                Text = Texts.ActivityIndicatorCheckInternet,
                TextColor = Color.White,
                BackgroundColor = Color.Red,
                HorizontalTextAlignment = TextAlignment.Center,
                Opacity = 0.7,
                InputTransparent = true
            };

            DependencyResolutionManager.Resolve<IXamarinEssentialsService>().ConnectivityChanged += OnConnectivityChanged;

            Children.Add(label, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
        }

        /// <summary>
        /// Reads App.isOnline rather than the event arguments, so the banner reflects that flag at
        /// the moment the event fires.
        /// </summary>
        private void OnConnectivityChanged(object s, EventArgs e)
        {
            label.IsVisible = !App.isOnline;
        }
    }
}
