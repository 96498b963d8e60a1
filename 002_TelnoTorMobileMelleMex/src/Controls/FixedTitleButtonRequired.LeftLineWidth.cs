using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal partial class FixedTitleButtonRequired
    {
        /// <summary>
        /// A new bar width (the theme sets one) keeps bar plus gap equal to the default padding,
        /// and widens or narrows the control's right margin by the difference.
        /// </summary>
        private static void LeftLineWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (FixedTitleButtonRequired)bindable;
            if (control.LeftLine == null)
            {
                return;
            }

            var width = (double)newValue;
            control.LeftLine.Margin = new Thickness(0, 0, Dimensions.DefaultControlPadding.Left - width, 0);
            control.Control?.AddMargin(ThicknessSide.Right, width - (double)oldValue);
        }
    }
}
