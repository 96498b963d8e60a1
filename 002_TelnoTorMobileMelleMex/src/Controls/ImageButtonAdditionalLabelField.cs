/*
 * An imaged button field whose extra view is a Label showing AdditionalText styled by
 * AdditionalTextStyle. CreateExtraView lets the base class create the extra view first, then binds
 * it to those two properties and makes it visible. It also sets the layout so the extra label
 * takes the spare width while the second child keeps to its own size at the start.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class ImageButtonAdditionalLabelField : ImagedButtonField<Label>
    {
        public string AdditionalText
        {
            get => (string)GetValue(AdditionalTextProperty);
            set
            {
                // Static Equals compares null and non-null strings without throwing, so setting
                // null twice is also a no-op.
                if (Equals(AdditionalText, value))
                {
                    return;
                }

                SetValue(AdditionalTextProperty, value);
                OnPropertyChanged();
            }
        }

        public Style AdditionalTextStyle
        {
            get => (Style)GetValue(AdditionalTextStyleProperty);
            set
            {
                if (Equals(AdditionalTextStyle, value))
                {
                    return;
                }

                SetValue(AdditionalTextStyleProperty, value);
                OnPropertyChanged();
            }
        }

        protected override void CreateExtraView()
        {
            base.CreateExtraView();
            // The bindings use string paths, so they resolve only when the label's binding context
            // exposes AdditionalText and AdditionalTextStyle.
            ExtraView.SetBinding(Label.TextProperty, "AdditionalText");
            ExtraView.SetBinding(StyleProperty, "AdditionalTextStyle");
            IsExtraViewVisible = true;

            // The extra label expands into the remaining horizontal space, while the layout's
            // second child stays at its natural width on the start side.
            ExtraView.HorizontalOptions = LayoutOptions.StartAndExpand;
            Children[1].HorizontalOptions = LayoutOptions.Start;
        }

        public static readonly BindableProperty AdditionalTextProperty =
            BindableProperty.Create(nameof(AdditionalText), typeof(string), typeof(ImageButtonAdditionalLabelField));

        public static readonly BindableProperty AdditionalTextStyleProperty =
            BindableProperty.Create(nameof(AdditionalTextStyle), typeof(Style), typeof(ImageButtonAdditionalLabelField));
    }
}
