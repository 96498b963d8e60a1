/*
 * Restyles the native SearchView for ExtendedSearchBar when attached. It makes the search plate
 * background transparent, keeps the view expanded, and replaces the magnifier icon, tinting it
 * with the element's text color. On Android 7.0 the element height is forced to 40. Clearing the
 * text runs the element's ClearTextCommand if it can execute.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using TelnoTor.Mobile.MelleMex.Controls;
using System.ComponentModel;
using TechPortal.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using ColorExtensions = Xamarin.Forms.Platform.Android.ColorExtensions;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(ExtendedSearchBar), typeof(ExtendedSearchBarRenderer))]
namespace TechPortal.Droid.Controls
{
    internal class ExtendedSearchBarRenderer : SearchBarRenderer
    {
        public ExtendedSearchBarRenderer(Context context) : base(context)
        {
        }
        public ExtendedSearchBar ExtendedElement => Element as ExtendedSearchBar;

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null || Control == null)
            {
                return;
            }

            // These internal SearchView parts are found by looking up the platform ids by name at
            // run time.
            int resource = ((View)Control)
                .Context.Resources.GetIdentifier("android:id/search_plate", null, null);

            ((View)Control).FindViewById(resource)
                .SetBackgroundColor(AColor.Transparent);

            if (global::Android.OS.Build.VERSION.SdkInt == global::Android.OS.BuildVersionCodes.N)
            {
                ((VisualElement)ExtendedElement).HeightRequest = 40;
            }

            // With iconified-by-default off, the search field stays expanded instead of collapsing
            // to an icon.
            Control.Iconified = true;
            Control.SetIconifiedByDefault(false);

            var iconView =
                this.Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);

            var icon = ((View)Control).FindViewById(iconView) as ImageView;

            // If the magnifier view is missing or is not an ImageView, the icon is left unchanged.
            if (icon != null)
            {
                icon.SetImageResource(2131165521);
                icon.SetColorFilter(e.NewElement.TextColor.ToAndroid());
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Fires on every change that leaves Text null or empty, including deleting the last
            // character, and passes null as the command parameter.
            if (e.PropertyName == SearchBar.TextProperty.PropertyName && string.IsNullOrEmpty(Element.Text))
            {
                if (ExtendedElement?.ClearTextCommand?.CanExecute(null) == true)
                {
                    ExtendedElement.ClearTextCommand.Execute(null);
                }
            }
        }
    }
}
