/*
 * Shows a fixed title next to an image used as a status mark. The constructor lays out the title,
 * and CreateControl builds the image with its source bound to this control's own Checked value
 * through BoolToStatusMarkerConverter. Checked is one-way by default, so a bound source sets it
 * and it is not written back.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Converters;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class FixedTitleWithCheckMarkAndButton : FixedTitleControlWithButtonBase<Image>
    {
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(
            nameof(Checked), typeof(bool), typeof(FixedTitleWithCheckMarkAndButton), default(bool),
            coerceValue: CoerceValue, defaultBindingMode: BindingMode.OneWay);

        private static object CoerceValue(BindableObject bindable, object value)
        {
            // A null value becomes false, so the getter's cast to bool never meets null.
            return value ?? default(bool);
        }

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set
            {
                // An equal value returns early, so no property-changed event fires for it.
                if (Checked == value)
                    return;

                SetValue(CheckedProperty, value);
                OnPropertyChanged(nameof(Checked));
            }
        }

        public FixedTitleWithCheckMarkAndButton()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Padding = Dimensions.DefaultControlPadding;

            TitleControl.HorizontalOptions = LayoutOptions.Start;
            TitleControl.WidthRequest = Dimensions.TitleWidth;
            TitleControl.FontSize = Dimensions.DefaultFontSize - 1;
            TitleControl.FontAttributes = FontAttributes.None;
        }

        protected override void CreateControl()
        {
            base.CreateControl();

            // BindingContext is this control, so the binding path "Checked" below resolves against
            // Checked here and not against any inherited context.
            Control = new Image
            {
                BindingContext = this,
                WidthRequest = Dimensions.IconButtonSize.Width,
                HeightRequest = Dimensions.IconButtonSize.Height,
                HorizontalOptions = LayoutOptions.Start
            };

            Control.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding(nameof(Checked), BindingMode.Default, new BoolToStatusMarkerConverter()));
        }
    }
}
