/*
 * Converts dp to whole pixels with the screen density, rounding to the nearest pixel. For example,
 * 7 dp at density 1.5 gives 10.5 + 0.5, which is 11 px.
 */
using Android.Content;
using Android.OS;
using Java.Lang;

namespace TechPortal.Droid.Helpers
{
	class LayoutHelper
	{
		public static int GetPixels(double value)
		{
			return (int)(global::Android.App.Application.Context?.Resources.DisplayMetrics.Density * value + 0.5f);
		}
	}
}
