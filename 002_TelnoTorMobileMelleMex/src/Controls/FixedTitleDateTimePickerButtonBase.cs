/*
 * Turns the button control into a date/time picker field. The content is a TPicker bound to this
 * control, and by default the button moves focus to the picker. Subclasses supply the picker's
 * style key, date/time and format properties, and default image and format.
 */
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helpers;
using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public abstract class FixedTitleDateTimePickerButtonBase<TPicker>
        : FixedTitleControlWithButtonBase<TPicker>
		where TPicker : View, IDateTimePicker, new()
	{
		public static readonly BindableProperty FormatProperty =
			BindableProperty.Create( nameof( Format ),
									 typeof( string ),
									 typeof( FixedTitleDateTimePickerButtonBase<> ) );

        protected abstract string DefaultImageName { get; }
        protected abstract string DefaultFormat { get; }

		protected abstract BindableProperty DateTimeProperty { get; }

		protected abstract void SetDateTimeProperty();

        protected abstract BindableProperty DateTimeFormatProperty { get; }

        protected abstract string ControlStyleKey { get; }

		public string Format
		{
			get => (string)GetValue( FormatProperty );
			set
			{
				if ( string.Equals( Format, value, StringComparison.Ordinal ) ) return;
				SetValue( FormatProperty, value );
				OnPropertyChanged( nameof( Format ) );
			}
		}

        protected override void CreateControl()
		{
            // The base call runs first so ButtonControl exists before Image, Format and
            // IsButtonVisible are set below.
            base.CreateControl();
			var control = new TPicker { BindingContext = this };
			Control = control;
            Control.SetStyleWithClass(ControlStyleKey);
            SetDateTimeProperty();
            // The picker's format property is bound to a property with the same name on this
            // control, so a subclass must expose one with that name.
            Control.SetBinding(DateTimeFormatProperty, DateTimeFormatProperty.PropertyName);
            // A string is converted to FileImageSource here, giving the button its default image.
            Image = DefaultImageName;
            Format = DefaultFormat;
            // Makes the button visible only while this control is enabled, which replaces any
            // value set directly on IsButtonVisible.
            SetBinding(IsButtonVisibleProperty, new Binding("IsEnabled", source: this));
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A command given by the caller is kept. Only when none is set does the button get the
            // parent page view model's throttled command, which focuses the picker.
            if (Command == null)
            {
                Command = this.GetParentPageViewModel().GetThrottledCommand(
                        () => Control.Focus());
            }
        }
    }
}
