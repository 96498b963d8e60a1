using System;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// This control extends the base FixedTitleDateTimePicker allowing the user to select a time.
    /// </summary>
    public class FixedTitleTimePickerWithButton : FixedTitleDateTimePickerButtonBase<ExtendedTimePicker>
    {
        /// <summary>
        /// Two-way by default, so a value the user picks in the inner picker flows back out to the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(FixedTitleTimePickerWithButton), default(TimeSpan), BindingMode.TwoWay);


        /// <summary>
        /// Gets or sets the underlying time value.
        /// </summary>
        public TimeSpan Time
        {
            get { return (TimeSpan)GetValue(TimeProperty); }
            set
            {
                // Returning on an equal value stops a two-way binding that echoes the same time
                // back from raising a second change notification.
                if (TimeSpan.Equals(Time, value))
                    return;

                SetValue(TimeProperty, value);
                OnPropertyChanged(nameof(Time));
            }
        }

        protected override string DefaultImageName => "ic_time";
        protected override BindableProperty DateTimeProperty => TimeProperty;
        protected override BindableProperty DateTimeFormatProperty => TimePicker.FormatProperty;

        /// <summary>
        /// With the hour and the AM/PM designator, 14:05 shows as "2:05 PM" in an English culture.
        /// </summary>
        protected override string DefaultFormat =>
            "h\\:mm tt"; //double escaped since backslash means escape in C#, so it doesn't make it to the Xaml

        protected override string ControlStyleKey => StyleKeys.FixedTitleTimePickerWithButtonControlStyle;

        protected override void SetDateTimeProperty()
        {
            // The path is resolved against the picker's binding context, so this two-way link
            // reaches TimeProperty only when that context is this control.
            Control.SetBinding(TimePicker.TimeProperty, DateTimeProperty.PropertyName, BindingMode.TwoWay);
        }
    }
}
