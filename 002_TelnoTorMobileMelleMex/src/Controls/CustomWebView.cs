using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Web view for text the app shows as-is; its renderer turns scripts off.
    /// </summary>
    public class CustomWebView : WebView
    {
    }
}
