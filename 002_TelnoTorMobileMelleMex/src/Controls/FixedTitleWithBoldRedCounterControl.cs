/*
 * The counter label from the base layout is restyled bold and in the app's red color once it is
 * created; everything else is inherited unchanged.
 */
using System.Linq.Expressions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class FixedTitleWithBoldRedCounterControl : FixedTitleWithLabelAndButton
    {
        protected override void CreateCounterControl()
        {
            base.CreateCounterControl();
            CounterControl.FontAttributes = FontAttributes.Bold;
            CounterControl.TextColor = AppStyles.ColorSet.RedColor;
        }
    }
}
