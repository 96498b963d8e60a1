/*
 * Lays out a title beside a text label whose content comes from the bindable Text. The constructor
 * creates a TextLabel with the wrapper as its binding context, binds its text by property name,
 * and adds it to Children. FillAndExpand lets the text take whatever width the title leaves in the
 * row.
 */
using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Title and text side by side in one row.
    /// </summary>
    internal class TitleLabel : TitleView<Label>
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TitleLabel), null, BindingMode.OneWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Same text returns early, so no duplicate notification is raised.
                if (string.Equals(Text, value, StringComparison.Ordinal)) return;
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public TitleLabel()
        {
            // TextLabel is assigned to a Label-typed Control, so it must derive from Label.
            Control = new TextLabel
            {
                BindingContext = this,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Control.SetBinding(Label.TextProperty, nameof(Text));

            Children.Add(Control);
        }
    }
}
