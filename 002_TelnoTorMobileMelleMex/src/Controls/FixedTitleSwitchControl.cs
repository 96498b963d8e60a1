/*
 * Shows a Xamarin.Forms Switch next to a title and mirrors its state in this control's own
 * bindable IsToggled. CreateControl binds the switch two-way to IsToggled and one-way to
 * IsEnabled. Toggled handlers are attached straight to the inner switch. Init sizes the two
 * columns so the switch keeps only its natural width.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class FixedTitleSwitchControl : FixedTitleControlBase<Switch>
    {
        protected override string TitleStyleKey => StyleKeys.FixedTitleSwitchControlTitleStyle;

        public bool IsToggled
        {
            get { return (bool) GetValue(IsToggledProperty); }
            set
            {
                SetValue(IsToggledProperty, value);
                // The setter also writes the switch directly, on top of the binding, so Control
                // must already exist whenever this setter runs.
                Control.IsToggled = value;
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty IsToggledProperty =
            BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(FixedTitleSwitchControl), false,
                BindingMode.TwoWay);

        public event EventHandler<ToggledEventArgs> Toggled
        {
            // The handlers live on the inner Switch, so the event sender is that Switch rather
            // than this control.
            add => Control.Toggled += value;
            remove => Control.Toggled -= value;
        }

        protected override void Init()
        {
            base.Init();

            IsFixedTitleWidth = false;

            // Column 0 takes all remaining width and column 1 only what its content needs.
            ColumnDefinitions[0].Width = GridLength.Star;
            ColumnDefinitions[1].Width = GridLength.Auto;
        }

        protected override void CreateControl()
        {
            // BindingContext is this control, so the binding paths below resolve against its
            // IsToggled and IsEnabled.
            Control = new Switch
            {
                VerticalOptions = LayoutOptions.Center,
                BindingContext = this
            };

            Control.SetBinding(Switch.IsToggledProperty, nameof(IsToggled), BindingMode.TwoWay);
            Control.SetBinding(VisualElement.IsEnabledProperty, nameof(IsEnabled));
        }
    }
}
