using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Content view whose own type lets the theme give it the control background.
    /// </summary>
    public class MultiThemeContentView : ContentView
    {
    }
}
