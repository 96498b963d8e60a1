using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Stack holding controls; its own type lets the theme give it the control background.
    /// </summary>
    public class MultiThemeControlStackLayout : StackLayout
    {
    }
}
