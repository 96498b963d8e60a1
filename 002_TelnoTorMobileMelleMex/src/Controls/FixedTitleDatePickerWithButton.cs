/*
 * Gives a shared picker-with-button base its date-specific settings: this control's Date property
 * as the value, the inner picker's Format property as the format target, "MMM d, yyyy" as the
 * default format, a calendar icon and a style key. SetDateTimeProperty then binds the inner
 * picker's Date two-way to Date by property name.
 */
using System;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
	public class FixedTitleDatePickerWithButton : FixedTitleDateTimePickerButtonBase<ExtendedDatePicker>
	{
		public static readonly BindableProperty DateProperty = BindableProperty.Create
		(
			nameof(Date),
			typeof (DateTime),
			typeof (FixedTitleDatePickerWithButton),
			default(DateTime),
			defaultBindingMode: BindingMode.TwoWay
		);
		
		public DateTime Date
		{
			get => (DateTime) GetValue(DateProperty);
			set
			{
				// Skips equal values, so neither SetValue nor the extra OnPropertyChanged runs
				// when nothing changed.
				if (DateTime.Equals(Date, value))
					return;
				
				SetValue(DateProperty, value);
				OnPropertyChanged(nameof(Date));
			}
		}

	    protected override string DefaultImageName =>
	        "ic_calendar";

        protected override BindableProperty DateTimeProperty =>
            DateProperty;

	    protected override BindableProperty DateTimeFormatProperty =>
	        DatePicker.FormatProperty;

        protected override string DefaultFormat =>
	        "MMM d, yyyy";

	    protected override string ControlStyleKey =>
	        StyleKeys.FixedTitleDatePickerWithButtonControlStyle;

	    protected override void SetDateTimeProperty() =>
	        Control.SetBinding(DatePicker.DateProperty, DateTimeProperty.PropertyName, BindingMode.TwoWay);
	}
}
