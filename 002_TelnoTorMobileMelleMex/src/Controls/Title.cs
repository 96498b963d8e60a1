/*
 * Declares Title, a Label subclass with no members, which TitleView uses for its title.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class Title : Label
    {
    }
}
