/*
 * WebView renderer registered for CustomWebView. It turns JavaScript off on the native WebView.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelnoTor.Mobile.MelleMex.Controls.CustomWebView), typeof(TechPortal.Droid.Renderers.CustomWebViewRenderer))]
namespace TechPortal.Droid.Renderers
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        public CustomWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            // This runs on every element change, but only once the native WebView exists.
            if (Control != null)
                Control.Settings.JavaScriptEnabled = false;
        }
    }
}
