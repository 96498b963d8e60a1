/*
 * A Title subclass with no members of its own; its constructor only calls the base.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class FixedTitleJobNotificationsHeader : Title
    {

        public FixedTitleJobNotificationsHeader() : base()
        {
           
        }
    }
}
