/*
 * Gives Label three extra bindable properties, a font file name, underline and strike-through,
 * which only store their values and raise property changes for the platform renderer to read.
 */
using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Label whose font file, underline and strike-through the platform renderer applies.
    /// </summary>
    public class ExtendedLabel : Label
    {
        /// <summary>
        /// Null by default; names are compared ordinally, so a change in letter case alone counts
        /// as a new value.
        /// </summary>
        public static readonly BindableProperty FontNameProperty =
            BindableProperty.Create(nameof(FontName), typeof(string), typeof(ExtendedLabel), null, BindingMode.OneWay);

        /// <summary>
        /// Both decorations default to false and can be set together.
        /// </summary>
        public static readonly BindableProperty IsUnderlineProperty =
            BindableProperty.Create(nameof(IsUnderline), typeof(bool), typeof(ExtendedLabel), false, BindingMode.OneWay);

        public static readonly BindableProperty IsStrikeThroughProperty =
            BindableProperty.Create(nameof(IsStrikeThrough), typeof(bool), typeof(ExtendedLabel), false, BindingMode.OneWay);

        public string FontName
        {
            get => (string)GetValue(FontNameProperty);
            set
            {
                if (string.Equals(FontName, value, StringComparison.Ordinal)) return;
                SetValue(FontNameProperty, value);
                OnPropertyChanged(nameof(FontName));
            }
        }

        public bool IsUnderline
        {
            get => (bool)GetValue(IsUnderlineProperty);
            set
            {
                if (IsUnderline == value) return;
                SetValue(IsUnderlineProperty, value);
                OnPropertyChanged(nameof(IsUnderline));
            }
        }

        public bool IsStrikeThrough
        {
            get => (bool)GetValue(IsStrikeThroughProperty);
            set
            {
                if (IsStrikeThrough == value) return;
                SetValue(IsStrikeThroughProperty, value);
                OnPropertyChanged(nameof(IsStrikeThrough));
            }
        }
    }
}
