/*
 * Declares SeparatorLine, a Frame subclass with no added members or behavior.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class SeparatorLine : Frame
    {
    }
}
