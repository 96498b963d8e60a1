using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Editor with inner padding, applied by the platform renderer; it is an ITextInput, so the
    /// input behaviours can drive it.
    /// </summary>
    public class ExtendedEditor : Editor, ITextInput
    {
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ExtendedEditor), default(Thickness), BindingMode.OneWay);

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
    }
}
