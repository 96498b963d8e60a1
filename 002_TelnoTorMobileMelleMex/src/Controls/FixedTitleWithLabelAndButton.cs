using System;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled value with a side button and an optional counter, for rows that open a list or a
    /// choice.
    /// </summary>
    public class FixedTitleWithLabelAndButton : FixedTitleControlWithButtonBase<Label>
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(FixedTitleWithLabelAndButton), null, BindingMode.OneWay);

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

        protected override void CreateControl()
        {
            // The base builds the side button (and the counter when already visible) first.
            base.CreateControl();

            Control = new Label
            {
                BindingContext = this,
                VerticalOptions = LayoutOptions.Center
            };
            Control.SetStyleWithClass(StyleKeys.FixedTitleLabelControlStyle);
            Control.SetBinding(Label.TextProperty, nameof(Text));
        }
    }
}
