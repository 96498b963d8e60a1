/*
 * A label that shows a caption and a value as one formatted text in the form "Label: Value". It
 * uses three spans: caption, separator and value. The constructor builds these spans once. Each
 * bindable property's change callback then writes straight into its span by fixed index (0
 * caption, 1 separator, 2 value), so any code that replaces FormattedText must keep three spans in
 * that order. The caption and separator use LabelColor, and the value uses ValueColor. With Label
 * "Total" and Value "42" the text reads "Total: 42".
 */
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class LabeledTextView : Label
    {
        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set
            {
                if (Equals(Label, value))
                {
                    return;
                }

                SetValue(LabelProperty, value);
                OnPropertyChanged();
            }
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set
            {
                if (Equals(Value, value))
                {
                    return;
                }

                SetValue(ValueProperty, value);
                OnPropertyChanged();
            }
        }

        public Color LabelColor
        {
            get => (Color)GetValue(LabelColorProperty);
            set
            {
                if (LabelColor == value)
                {
                    return;
                }

                SetValue(LabelColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color ValueColor
        {
            get => (Color)GetValue(ValueColorProperty);
            set
            {
                if (ValueColor == value)
                {
                    return;
                }

                SetValue(ValueColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The spans are built from the property values at construction time: null texts, the
        /// default colors from AppStyles, and the FontSize current at that moment. FontSize is
        /// copied once, and none of the callbacks here update it later.
        /// </summary>
        public LabeledTextView()
        {
            var formattedString = new FormattedString();
            formattedString.Spans.Add(new Span
            {
                Text = Label,
                ForegroundColor = LabelColor,
                FontSize = FontSize
            });

            // The separator uses the caption's color, which is why LabelColorChanged recolors span
            // 1 as well as span 0.
            formattedString.Spans.Add(new Span
            {
                Text = ": ",
                ForegroundColor = LabelColor,
                FontSize = FontSize
            });

            formattedString.Spans.Add(new Span
            {
                Text = Value,
                ForegroundColor = ValueColor,
                FontSize = FontSize
            });

            FormattedText = formattedString;
        }

        /// <summary>
        /// Change callbacks fire only when a value actually changes, so the defaults never reach
        /// them; the constructor therefore puts the defaults into the spans itself.
        /// </summary>
        public static readonly BindableProperty LabelProperty = BindableProperty.Create("Label",
            typeof(string),
            typeof(LabeledTextView),
            null,
            propertyChanged: LabelChanged);

        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value",
            typeof(string),
            typeof(LabeledTextView),
            null,
            propertyChanged: ValueChanged);

        public static readonly BindableProperty LabelColorProperty = BindableProperty.Create("LabelColor",
            typeof(Color),
            typeof(LabeledTextView),
            AppStyles.ColorSet.MainLabelTextColor,
            propertyChanged: LabelColorChanged);

        public static readonly BindableProperty ValueColorProperty = BindableProperty.Create("ValueColor",
            typeof(Color),
            typeof(LabeledTextView),
            AppStyles.ColorSet.LabelPrimaryDark,
            propertyChanged: ValueColorChanged);

        private static void LabelChanged(BindableObject obj, object oldValue, object newValue)
        {
            // The pattern check skips objects of other types instead of throwing on a cast.
            if (obj is LabeledTextView textView)
            {
                // Span 0 holds the caption; setting Label to "Total" changes only that span and
                // leaves the ": " separator and the value untouched.
                textView.FormattedText.Spans[0].Text = (string)newValue;
            }
        }

        private static void ValueChanged(BindableObject obj, object oldValue, object newValue)
        {
            if (obj is LabeledTextView textView)
            {
                textView.FormattedText.Spans[2].Text = (string)newValue;
            }
        }

        private static void LabelColorChanged(BindableObject obj, object oldValue, object newValue)
        {
            if (obj is LabeledTextView textView)
            {
                // The caption and its separator share one color, so both are set together.
                textView.FormattedText.Spans[0].ForegroundColor = (Color)newValue;
                textView.FormattedText.Spans[1].ForegroundColor = (Color)newValue;
            }
        }

        private static void ValueColorChanged(BindableObject obj, object oldValue, object newValue)
        {
            if (obj is LabeledTextView textView)
            {
                // Only the value span is recolored; the caption and separator keep LabelColor.
                textView.FormattedText.Spans[2].ForegroundColor = (Color)newValue;
            }
        }
    }


}
