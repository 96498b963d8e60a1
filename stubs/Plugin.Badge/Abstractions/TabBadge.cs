// Stand-in for Xam.Plugin.TabbedPage.Badge (assembly Plugin.Badge): the badge text that a tab's page carries.
// A platform renderer draws it on the tab; the value stays readable on the page.
using Xamarin.Forms;

namespace Plugin.Badge.Abstractions
{
    public static class TabBadge
    {
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.CreateAttached("BadgeText", typeof(string), typeof(TabBadge), default(string));

        public static void SetBadgeText(BindableObject view, string value) => view.SetValue(BadgeTextProperty, value);
    }
}
