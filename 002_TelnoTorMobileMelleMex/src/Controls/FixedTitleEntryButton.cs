/*
 * Titled text field whose frame also carries a side button. CreateControl first lets the base
 * build that button, then creates the inner entry with the wrapper as its binding context. The
 * entry binds Text two-way, and binds MaxLength and IsEnabled one-way. Unlike FixedTitleEntry, it
 * does not implement ITextInput and has no placeholder, keyboard, password or digit-filter
 * settings.
 */
using System;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled text field with a side button (for example a scan button that fills the field).
    /// </summary>
    public class FixedTitleEntryButton : FixedTitleControlWithButtonBase<ExtendedEntry>
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(FixedTitleEntryButton), null, BindingMode.TwoWay);

        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(FixedTitleEntryButton), int.MaxValue, BindingMode.OneWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // An unchanged value returns early, so no duplicate change notification is raised.
                if (string.Equals(Text, value, StringComparison.Ordinal)) return;
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set
            {
                // The default of int.MaxValue leaves length unlimited until a binding or caller
                // sets a smaller value.
                if (MaxLength == value) return;
                SetValue(MaxLengthProperty, value);
                OnPropertyChanged(nameof(MaxLength));
            }
        }

        protected override void CreateControl()
        {
            // The base builds the side button first.
            base.CreateControl();

            // Control is assigned only after the base call, so the base's button setup cannot rely
            // on the entry already existing.
            Control = new ExtendedEntry
            {
                BindingContext = this,
                VerticalOptions = LayoutOptions.Center
            };
            Control.SetStyleWithClass(StyleKeys.FixedTitleEntryButtonControlStyle);

            // Two-way, so text put into the entry by the user, or by code writing Control.Text,
            // flows back to Text.
            Control.SetBinding(Entry.TextProperty, nameof(Text), BindingMode.TwoWay);
            Control.SetBinding(InputView.MaxLengthProperty, nameof(MaxLength));
            // The entry's enabled state follows the wrapper's, so disabling the control also stops
            // editing.
            Control.SetBinding(IsEnabledProperty, nameof(IsEnabled));
        }
    }
}
