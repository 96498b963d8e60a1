using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Page-level stack; its own type lets the theme give it the page background.
    /// </summary>
    public class MultiThemePageStackLayout : StackLayout
    {
    }
}
