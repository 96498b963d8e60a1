/*
 * Wraps an editor in a StackLayout and exposes three bindable properties, MaxLength, Text and
 * Keyboard, for pages that add or edit a field. Each property setter returns early when the value
 * is unchanged, then stores the value and raises a change notification by name.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditFieldPageLayout : StackLayout
    {
        /// <summary>
        /// The default of int.MaxValue sets no practical length limit, and one-way binding only
        /// flows from the source into the control.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(AddEditFieldPageLayout), int.MaxValue, BindingMode.OneWay);
        /// <summary>
        /// Two-way binding lets values written through SetValue flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(AddEditFieldPageLayout), default, BindingMode.TwoWay);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(AddEditFieldPageLayout), Keyboard.Default, BindingMode.OneWay);

        public ExtendedEditor EditorField => this.editor;

        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set
            {
                if (MaxLength == value)
                {
                    return;
                }

                SetValue(MaxLengthProperty, value);
                OnPropertyChanged(nameof(MaxLength));
            }
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Ordinal comparison treats a case-only change, such as "a" to "A", as a new
                // value, and two nulls as equal.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue(KeyboardProperty);
            set
            {
                if (Equals(Keyboard, value))
                {
                    return;
                }

                SetValue(KeyboardProperty, value);
                OnPropertyChanged(nameof(Keyboard));
            }
        }

        public AddEditFieldPageLayout()
        {
            // Loads the compiled XAML layout for this control.
            InitializeComponent();
        }
    }
}
