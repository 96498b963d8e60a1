/*
 * Forces the tab page's bottom navigation bar to always show its labels and removes padding from
 * each item's large label. It finds the bar by walking a fixed view tree: the container's first
 * child, then that child's second child. Detaching undoes nothing.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.BottomNavigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: Xamarin.Forms.ExportEffect(typeof(TechPortal.Droid.Effects.NoShiftEffect), "NoShiftEffect")]
namespace TechPortal.Droid.Effects
{
    public class NoShiftEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // If the view tree does not have the expected shape, the method returns without
            // changing anything.
            if (!(Container.GetChildAt(0) is ViewGroup tabbedPageRenderer))
                return;

            if (!(tabbedPageRenderer.GetChildAt(1) is BottomNavigationView bottomTabBar))
                return;

            bottomTabBar.LabelVisibilityMode = LabelVisibilityMode.LabelVisibilityLabeled;

            if (bottomTabBar.GetChildAt(0) is BottomNavigationMenuView bottomNavigationMenuView)
            {
                for (int i = 0; i < bottomNavigationMenuView.ChildCount; i++)
                {
                    if (bottomNavigationMenuView.GetChildAt(i) is BottomNavigationItemView bottomNavigationItemView)
                    {
                        // Uses the Material navigation_bar_item_large_label_view id to find each
                        // item's selected-state label.
                        if (bottomNavigationItemView.FindViewById(Resource.Id.navigation_bar_item_large_label_view) is TextView largeTextView)
                            largeTextView.SetPadding(0, 0, 0, 0);
                    }
                }
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
