/*
 * Turns off both the horizontal and the vertical scroll bars of the Android view passed in.
 */
using Android.Views;
using Android.Widget;

namespace TechPortal.Droid.Helpers
{
	static class NativeStyle
	{
        public static void HideScrollIndicators(View view) 
        {
            view.HorizontalScrollBarEnabled = false;
            view.VerticalScrollBarEnabled = false;
        }
    }
}
