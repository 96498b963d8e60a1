/*
 * Builds a framed text badge. The constructor applies the MarkerLabelStyle class to the frame and
 * fills it with one Label whose binding context is the frame itself. The label's text and color
 * are bound to this control's Text and TextColor, so changing those, directly or through a two-way
 * binding, updates the inner label. Setters return early on an equal value.
 */
using System;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class MarkerLabel : Frame
    {
        public static readonly BindableProperty TextProperty
            = BindableProperty.Create(nameof(Text), typeof(string), typeof(MarkerLabel), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty TextColorProperty
            = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(MarkerLabel), null, BindingMode.TwoWay);

        public MarkerLabel()
        {
            this.SetStyleWithClass("MarkerLabelStyle");

            // Setting BindingContext to this makes the binding paths below resolve against this
            // frame's own properties rather than against any context inherited from a parent.
            var label = new Label
            {
                BindingContext = this,
                FontSize = Dimensions.FontSizeL5,
            };
            // The paths are plain strings, so renaming Text or TextColor without updating them
            // would leave the label no longer following those properties.
            label.SetBinding(Label.TextColorProperty, "TextColor");
            label.SetBinding(Label.TextProperty, "Text");

            Content = label;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Ordinal comparison means text differing only in letter case still counts as a
                // change and is pushed to the label.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set
            {
                if (TextColor == value)
                {
                    return;
                }

                SetValue(TextColorProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
