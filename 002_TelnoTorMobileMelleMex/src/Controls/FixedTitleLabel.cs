/*
 * Shows a read-only value under the shared title frame, with an optional text colour override.
 * CreateControl asks the virtual GetLabel for the label instance, styles it and binds its text to
 * Text. LabelColor reaches the label only through its change handler, because CreateControl does
 * not read it. The handler acts only when the label already exists and the new colour is not
 * Color.Default.
 */
using System;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled read-only value: the title, then the text in a label.
    /// </summary>
    public class FixedTitleLabel : FixedTitleControlBase<Label>
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(FixedTitleLabel), null, BindingMode.OneWay);

        /// <summary>
        /// Colour of the value text; unset, the label keeps its style's colour.
        /// </summary>
        public static readonly BindableProperty LabelColorProperty =
            BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(FixedTitleLabel), Color.Default, BindingMode.OneWay,
                propertyChanged: LabelColorPropertyChanged);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal)) return;
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public Color LabelColor
        {
            get => (Color)GetValue(LabelColorProperty);
            set
            {
                if (LabelColor == value) return;
                SetValue(LabelColorProperty, value);
                OnPropertyChanged(nameof(LabelColor));
            }
        }

        /// <summary>
        /// Subclasses can override this to return a Label subtype; CreateControl then styles and
        /// binds that instance the same way.
        /// </summary>
        protected virtual Label GetLabel() => new Label();

        protected override void CreateControl()
        {
            Control = GetLabel();
            Control.BindingContext = this;
            Control.VerticalOptions = LayoutOptions.Center;
            // The style class sets the label's default look; a later LabelColor change overrides
            // only its TextColor.
            Control.SetStyleWithClass(StyleKeys.FixedTitleLabelControlStyle);
            Control.SetBinding(Label.TextProperty, nameof(Text));
        }

        private static void LabelColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Control is null until CreateControl has run, so a colour change arriving earlier is
            // not applied to any label.
            var control = ((FixedTitleLabel)bindable).Control;
            // Setting LabelColor back to Color.Default leaves the last applied colour on the label
            // rather than restoring the style's colour.
            if (control != null && (Color)newValue != Color.Default)
            {
                control.TextColor = (Color)newValue;
            }
        }
    }
}
