using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Stack of a job cell; its own type lets the theme style job rows.
    /// </summary>
    public class JobCellStackLayout : StackLayout
    {
    }
}
