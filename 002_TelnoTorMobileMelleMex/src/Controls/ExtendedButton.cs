/*
 * Button subclass adding no members; it behaves exactly as Button.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
  public class ExtendedButton : Button
  {
  }
}
