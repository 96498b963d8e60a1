using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Picker styled by the platform renderer like the app's text fields, with inner padding; it
    /// tells when its selected item changes.
    /// </summary>
    public class ExtendedPicker : Picker
    {
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ExtendedPicker), default(Thickness), BindingMode.OneWay);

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

        public event EventHandler SelectedItemChanged;

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == SelectedItemProperty.PropertyName)
            {
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
