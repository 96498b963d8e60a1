/*
 * Builds a vertical stack of four titled fields whose values flow both ways through bindings to
 * the binding context's ArrivalDate, ArrivalTime, AddStop and PersonalStopString properties.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Entry of one arrive-at-home time (its binding context): date and time of arrival, whether a
    /// personal stop was made and, if so, the stop.
    /// </summary>
    public class ArriveAtHomeEntry : StackLayout
    {
        public ArriveAtHomeEntry()
        {
            var date = new FixedTitleDatePickerWithButton { Title = Texts.StopDate };
            date.SetBinding(FixedTitleDatePickerWithButton.DateProperty, "ArrivalDate", BindingMode.TwoWay);

            var time = new FixedTitleTimePickerWithButton { Title = Texts.StopTime };
            time.SetBinding(FixedTitleTimePickerWithButton.TimeProperty, "ArrivalTime", BindingMode.TwoWay);

            var addStop = new FixedTitleYesNoSwitchControl { Title = "Personal stop" };
            addStop.SetBinding(FixedTitleYesNoSwitchControl.IsToggledProperty, "AddStop", BindingMode.TwoWay);

            // The stop number is edited as text, so it binds to a string property of the context.
            var personalStop = new FixedTitleEntry { Title = "Stop", Keyboard = Keyboard.Numeric, IsOnlyNumeric = true };
            personalStop.SetBinding(FixedTitleEntry.TextProperty, "PersonalStopString", BindingMode.TwoWay);
            // This one-way binding makes the stop field's visibility follow the context's
            // IsAddStop.
            personalStop.SetBinding(IsVisibleProperty, "IsAddStop");

            // The order of these adds is the top-to-bottom order of the fields on screen.
            Children.Add(date);
            Children.Add(time);
            Children.Add(addStop);
            Children.Add(personalStop);
        }
    }
}
