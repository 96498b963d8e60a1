/*
 * Wraps a single-line entry in the titled-control frame and forwards its text, placeholder,
 * keyboard, password, length and enabled settings through bindings. CreateControl builds the inner
 * entry with the wrapper as binding context, binds each wrapper property by name, and then hooks
 * OnControlTextChanged, which strips non-digits when IsOnlyNumeric is set. Because that hook is
 * attached first, it runs before any ITextInput.TextChanged handler a behaviour adds later. Those
 * handlers therefore see the raw text first and then the filtered text from the follow-up event.
 */
using System;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled text field. As an ITextInput it hands the inner entry's text and focus events to the
    /// input behaviours, and its Text is what they read and write.
    /// </summary>
    public class FixedTitleEntry : FixedTitleControlBase<ExtendedEntry>, ITextInput
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(FixedTitleEntry), null, BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(FixedTitleEntry), null, BindingMode.OneWay);

        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(FixedTitleEntry), Keyboard.Default, BindingMode.OneWay);

        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(FixedTitleEntry), false, BindingMode.OneWay);

        /// <summary>
        /// The int.MaxValue default places no practical limit on what can be typed until a smaller
        /// value is set.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(FixedTitleEntry), int.MaxValue, BindingMode.OneWay);

        /// <summary>
        /// True keeps only the digits of what is typed.
        /// </summary>
        public static readonly BindableProperty IsOnlyNumericProperty =
            BindableProperty.Create(nameof(IsOnlyNumeric), typeof(bool), typeof(FixedTitleEntry), false, BindingMode.OneWay);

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

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set
            {
                if (string.Equals(Placeholder, value, StringComparison.Ordinal)) return;
                SetValue(PlaceholderProperty, value);
                OnPropertyChanged(nameof(Placeholder));
            }
        }

        /// <summary>
        /// The converter lets markup name a keyboard by its text form instead of building a
        /// Keyboard object.
        /// </summary>
        [TypeConverter(typeof(KeyboardTypeConverter))]
        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set
            {
                // Keyboards compare with Equals, so assigning the same instance again is ignored.
                if (Equals(Keyboard, value)) return;
                SetValue(KeyboardProperty, value);
                OnPropertyChanged(nameof(Keyboard));
            }
        }

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set
            {
                if (IsPassword == value) return;
                SetValue(IsPasswordProperty, value);
                OnPropertyChanged(nameof(IsPassword));
            }
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set
            {
                if (MaxLength == value) return;
                SetValue(MaxLengthProperty, value);
                OnPropertyChanged(nameof(MaxLength));
            }
        }

        public bool IsOnlyNumeric
        {
            get => (bool)GetValue(IsOnlyNumericProperty);
            set
            {
                if (IsOnlyNumeric == value) return;
                SetValue(IsOnlyNumericProperty, value);
                OnPropertyChanged(nameof(IsOnlyNumeric));
            }
        }

        protected override void CreateControl()
        {
            Control = new ExtendedEntry
            {
                BindingContext = this,
                VerticalOptions = LayoutOptions.Center
            };
            // The style is applied before the bindings are set, so the bound values take over from
            // the style for the properties they cover.
            Control.SetStyleWithClass(StyleKeys.FixedTitleEntryControlStyle);

            // Two-way, so the digit filtering below, which sets Control.Text, also reaches Text
            // and its binding source.
            Control.SetBinding(Entry.TextProperty, nameof(Text), BindingMode.TwoWay);
            Control.SetBinding(Entry.PlaceholderProperty, nameof(Placeholder));
            Control.SetBinding(InputView.KeyboardProperty, nameof(Keyboard));
            Control.SetBinding(Entry.IsPasswordProperty, nameof(IsPassword));
            Control.SetBinding(InputView.MaxLengthProperty, nameof(MaxLength));
            Control.SetBinding(IsEnabledProperty, nameof(IsEnabled));

            // This is attached before any behaviour can subscribe through ITextInput, so on each
            // change the filter runs first.
            Control.TextChanged += OnControlTextChanged;
        }

        private void OnControlTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null or empty text has nothing to filter, and with IsOnlyNumeric off every character
            // is kept.
            if (!IsOnlyNumeric || string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }

            // char.IsDigit accepts any Unicode decimal digit, not only 0–9. For example, "12a3"
            // becomes "123".
            var digits = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
            // Setting Control.Text raises TextChanged again, this time with "123". That value
            // equals its own digits, so this check ends the loop after one extra pass.
            if (digits != e.NewTextValue)
            {
                Control.Text = digits;
            }
        }

        event EventHandler<TextChangedEventArgs> ITextInput.TextChanged
        {
            // Subscribers are attached to the inner entry after OnControlTextChanged, so they are
            // invoked after it for every change.
            add => Control.TextChanged += value;
            remove => Control.TextChanged -= value;
        }

        event EventHandler<FocusEventArgs> ITextInput.Focused
        {
            add => Control.Focused += value;
            remove => Control.Focused -= value;
        }

        event EventHandler<FocusEventArgs> ITextInput.Unfocused
        {
            add => Control.Unfocused += value;
            remove => Control.Unfocused -= value;
        }
    }
}
