/*
 * Measures text width by taking its pixel bounds from a new TextView's default paint and dividing
 * by the system scaled density.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Widget;
using Plugin.CurrentActivity;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.Services.MeasureService))]
namespace TechPortal.Droid.Services
{
    class MeasureService : IMeasureService
    {
        public double MeasureLabelWidth(string text)
        {
            var rect = new Rect();
            var textView = new TextView(CrossCurrentActivity.Current.Activity);
            textView.Paint.GetTextBounds(text, 0, text.Length, rect);

            // Example: bounds 90 px wide at scaled density 3 give 30.
            return rect.Width() / Resources.System.DisplayMetrics.ScaledDensity;
        }
    }
}
