/*
 * A reusable Xamarin.Forms view whose two bindable flags, both false by default, control whether a
 * separator and a serial-number button are shown; the XAML layout is compiled at build time and
 * loaded in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryView : ContentView
    {
        /// <summary>
        /// OneTime mode means a binding copies its source value once, so later source changes are
        /// not pushed to this view.
        /// </summary>
        public static readonly BindableProperty IsShowingSeparatorProperty = BindableProperty.Create(propertyName: nameof(IsShowingSeparator), returnType: typeof(bool), declaringType: typeof(InventoryView), defaultValue: false, defaultBindingMode: BindingMode.OneTime);

        public bool IsShowingSeparator
        {
            get { return (bool)GetValue(IsShowingSeparatorProperty); }
            set
            {
                // Returning early on an equal value skips both SetValue and the extra change
                // notification.
                if (IsShowingSeparator == value)
                    return;
                SetValue(IsShowingSeparatorProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty IsShowingSerialNumberButtonProperty = BindableProperty.Create(propertyName: nameof(IsShowingSerialNumberButton), returnType: typeof(bool), declaringType: typeof(InventoryView), defaultValue: false, defaultBindingMode: BindingMode.OneTime);

        public bool IsShowingSerialNumberButton
        {
            get { return (bool)GetValue(IsShowingSerialNumberButtonProperty); }
            set
            {
                if (IsShowingSerialNumberButton == value)
                    return;
                SetValue(IsShowingSerialNumberButtonProperty, value);
                OnPropertyChanged();
            }
        }

        public InventoryView()
        {
            // Builds the XAML-declared children.
            InitializeComponent();
        }
    }
}
