/*
 * Shows a YesNoSwitch next to a title and keeps a nullable IsToggled, which defaults to null, in
 * step with it. CreateControl binds the inner control two-way through
 * OptionSwitch.IsToggledProperty, so null, true and false all pass both ways. Toggled handlers
 * attach straight to the inner control. Init gives the title the remaining width.
 */
using System;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class FixedTitleYesNoSwitchControl : FixedTitleControlBase<YesNoSwitch>
    {
        public static readonly BindableProperty IsToggledProperty =
            BindableProperty.Create("IsToggled", typeof(bool?), typeof(FixedTitleYesNoSwitchControl), null,
                BindingMode.TwoWay);

        public bool? IsToggled
        {
            get => (bool?) GetValue(IsToggledProperty);
            set
            {
                SetValue(IsToggledProperty, value);
                // The setter also writes the control directly besides the binding, so Control must
                // exist before any assignment.
                Control.IsToggled = value;
                OnPropertyChanged();
            }
        }

        public event EventHandler Toggled
        {
            add => Control.Toggled += value;
            remove => Control.Toggled -= value;
        }

        protected override void CreateTitleControl()
        {
            base.CreateTitleControl();

            // The title style is applied here by style class, using the same key as the plain
            // switch control.
            TitleControl.SetStyleWithClass(StyleKeys.FixedTitleSwitchControlTitleStyle);
        }

        protected override void Init()
        {
            base.Init();

            IsFixedTitleWidth = false;

            ColumnDefinitions[0].Width = GridLength.Star;
            ColumnDefinitions[1].Width = GridLength.Auto;
        }

        protected override void CreateControl()
        {
            Control = new YesNoSwitch
            {
                VerticalOptions = LayoutOptions.Center,
                BindingContext = this
            };

            // The property key comes from OptionSwitch, and the source path is this control's
            // nullable IsToggled.
            Control.SetBinding(OptionSwitch.IsToggledProperty, nameof(IsToggled), BindingMode.TwoWay);
            Control.SetBinding(VisualElement.IsEnabledProperty, nameof(IsEnabled));
        }
    }
}
