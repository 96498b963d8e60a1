/*
 * Shows a title beside a YesNoSwitch and exposes the switch state as a nullable, two-way bindable
 * IsToggled. The switch is bound back to this control, so a value set on either side reaches the
 * other, and Toggled subscriptions are forwarded to the switch.
 */
using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    class TitleSwitchControl : TitleView<YesNoSwitch>
    {
        public static readonly BindableProperty IsToggledProperty =
          BindableProperty.Create(nameof(IsToggled), typeof(bool?), typeof(TitleSwitchControl), default(bool?), BindingMode.TwoWay);

        public bool? IsToggled
        {
            get => (bool?)GetValue(IsToggledProperty);
            // Stores the bindable value, then also pushes it to the switch directly and raises a
            // change notification; null is passed through unchanged.
            set
            {
                SetValue(IsToggledProperty, value);
                Control.IsToggled = value;
                this.OnPropertyChanged(nameof(IsToggled));
            }
        }

        public TitleSwitchControl() : base()
        {
            TitleControl.HorizontalOptions = LayoutOptions.StartAndExpand;
            TitleControl.TextColor = Color.Black;

            // Using this control as the switch's binding context lets the binding below resolve
            // the IsToggled path against it.
            Control = new YesNoSwitch()
            {
                BindingContext = this
            };

            // TwoWay makes the switch's own toggles flow back into IsToggled here.
            Control.SetBinding(OptionSwitch.IsToggledProperty, nameof(IsToggled), BindingMode.TwoWay);
            Children.Add(Control);
        }

        /// <summary>
        /// Handlers attach to the current switch in Control, not to this control.
        /// </summary>
        public event EventHandler Toggled
        {
            add
            {
                Control.Toggled += value;
            }
            remove
            {
                Control.Toggled -= value;
            }
        }
    }
}
