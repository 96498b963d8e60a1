/*
 * Button acting as a radio item whose colors follow its Checked value. Checked is the only
 * property with a change callback: CheckChanged paints a checked button with
 * CheckedBackgroundColor and CheckedTextColor, and an unchecked one with a transparent background
 * and UncheckedTextColor. The color properties have no callback, so a new color shows only at the
 * next Checked change. The constructor applies the RadioButtonStyle style class.
 */
using TelnoTor.Mobile.MelleMex.Extensions;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class RadioButton : Button
    {
        /// <summary>
        /// Two-way by default, so a change made on the button writes back to a bound source; each
        /// actual change of value runs CheckChanged.
        /// </summary>
        public static BindableProperty CheckedProperty =
          BindableProperty.Create(nameof(Checked), typeof(bool), typeof(RadioButton), false,
              defaultBindingMode: BindingMode.TwoWay, propertyChanged: CheckChanged);

        public static BindableProperty CheckedBackgroundColorProperty =
         BindableProperty.Create(nameof(CheckedBackgroundColor), typeof(Color), typeof(RadioGroup),
             defaultBindingMode: BindingMode.OneWay, propertyChanged: null);

        public static BindableProperty CheckedTextColorProperty =
         BindableProperty.Create(nameof(CheckedTextColor), typeof(Color), typeof(RadioGroup),
             defaultBindingMode: BindingMode.OneWay, propertyChanged: null);

        public static BindableProperty ItemBackgroundColorProperty =
        BindableProperty.Create(nameof(ItemBackgroundColor), typeof(Color), typeof(RadioGroup),
            defaultBindingMode: BindingMode.OneWay, propertyChanged: null);

        public static BindableProperty UncheckedTextColorProperty =
         BindableProperty.Create(nameof(UncheckedTextColor), typeof(Color), typeof(RadioGroup),
             defaultBindingMode: BindingMode.OneWay, propertyChanged: null);

        public Color CheckedBackgroundColor
        {
            get => (Color)GetValue(CheckedBackgroundColorProperty);
            set
            {
                if (CheckedBackgroundColor == value) { return; }
                SetValue(CheckedBackgroundColorProperty, value);
                OnPropertyChanged(nameof(CheckedBackgroundColor));
            }
        }

        public Color CheckedTextColor
        {
            get => (Color)GetValue(CheckedTextColorProperty);
            set
            {
                if (CheckedTextColor == value) { return; }
                SetValue(CheckedTextColorProperty, value);
                OnPropertyChanged(nameof(CheckedTextColor));
            }
        }

        public Color ItemBackgroundColor
        {
            get => (Color)GetValue(ItemBackgroundColorProperty);
            set
            {
                if (ItemBackgroundColor == value) { return; }
                SetValue(ItemBackgroundColorProperty, value);
                OnPropertyChanged(nameof(ItemBackgroundColor));
            }
        }

        public Color UncheckedTextColor
        {
            get => (Color)GetValue(UncheckedTextColorProperty);
            set
            {
                if (UncheckedTextColor == value) { return; }
                SetValue(UncheckedTextColorProperty, value);
                OnPropertyChanged(nameof(UncheckedTextColor));
            }
        }

        public bool Checked
        {
            get => (bool)GetValue(CheckedProperty);
            set
            {
                // Equal values return early, skipping SetValue and the extra PropertyChanged
                // raise.
                if (Checked == value) { return; }
                SetValue(CheckedProperty, value);
                OnPropertyChanged(nameof(Checked));
            }
        }

        public RadioButton()
        {
            // Style values apply first; CheckChanged does not run for the default false, so the
            // unchecked colors are not assigned until Checked changes.
            this.SetStyleWithClass("RadioButtonStyle");
        }

        /// <summary>
        /// Reads the stored Checked value rather than newValue; for example, going from false to
        /// true sets BackgroundColor to CheckedBackgroundColor and TextColor to CheckedTextColor,
        /// and going back sets a transparent background.
        /// </summary>
        private static void CheckChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Bindables of any other type are ignored.
            var rButton = bindable as RadioButton;
            if (rButton != null)
            {
                if (rButton.Checked)
                {
                    rButton.BackgroundColor = rButton.CheckedBackgroundColor;
                    rButton.TextColor = rButton.CheckedTextColor;
                }
                else
                {
                    // The unchecked background is always transparent, independent of every color
                    // property.
                    rButton.BackgroundColor = Color.Transparent;
                    rButton.TextColor = rButton.UncheckedTextColor;
                }
            }
        }

    }
}
