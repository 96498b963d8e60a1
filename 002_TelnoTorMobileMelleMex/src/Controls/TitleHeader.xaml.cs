/*
 * A header layout that builds its content from XAML in the constructor and carries one bindable
 * Text value, null by default, which bindings set one way from source to control.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TitleHeader : StackLayout
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TitleHeader), null, BindingMode.OneWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Ordinal comparison: when the text is unchanged, including both being null, the
                // setter returns without storing or notifying.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                    return;

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public TitleHeader()
        {
            InitializeComponent();
        }
    }
}
