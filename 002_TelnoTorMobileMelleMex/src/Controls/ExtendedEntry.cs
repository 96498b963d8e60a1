using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Entry with inner padding (applied by the platform renderer) and a clear-button switch; it is
    /// an ITextInput, so the input behaviours can drive it.
    /// </summary>
    public class ExtendedEntry : Entry, ITextInput
    {
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ExtendedEntry), default(Thickness), BindingMode.OneWay);

        /// <summary>
        /// True shows the clear button while the entry is edited.
        /// </summary>
        public static readonly BindableProperty IsClearButtonProperty =
            BindableProperty.Create(nameof(IsClearButton), typeof(bool), typeof(ExtendedEntry), false, BindingMode.OneWay,
                propertyChanged: IsClearButtonPropertyChanged);

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set
            {
                if (Padding == value) return;
                SetValue(PaddingProperty, value);
                OnPropertyChanged(nameof(Padding));
            }
        }

        public bool IsClearButton
        {
            get => (bool)GetValue(IsClearButtonProperty);
            set
            {
                if (IsClearButton == value) return;
                SetValue(IsClearButtonProperty, value);
                OnPropertyChanged(nameof(IsClearButton));
            }
        }

        private static void IsClearButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ExtendedEntry)bindable).ClearButtonVisibility = (bool)newValue
                ? ClearButtonVisibility.WhileEditing
                : ClearButtonVisibility.Never;
        }
    }
}
