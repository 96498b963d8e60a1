/*
 * A public subclass of Label that adds no members of its own.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class TextLabel : Label
    {
    }
}
