using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    /// <summary>
    /// Job page that can be shown read-only: while IsDisabled is true its content takes no input.
    /// </summary>
    public class DisableablePage : BaseJobPage
    {
        public static readonly BindableProperty IsDisabledProperty =
            BindableProperty.Create(nameof(IsDisabled), typeof(bool), typeof(DisableablePage), false, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((DisableablePage)bindable).ApplyIsDisabled());

        public bool IsDisabled
        {
            get => (bool)GetValue(IsDisabledProperty);
            set
            {
                if (IsDisabled == value) return;
                SetValue(IsDisabledProperty, value);
                OnPropertyChanged(nameof(IsDisabled));
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Content can be set after IsDisabled (XAML sets the page's attributes first).
            if (propertyName == ContentProperty.PropertyName)
            {
                ApplyIsDisabled();
            }
        }

        private void ApplyIsDisabled()
        {
            if (Content != null)
            {
                Content.IsEnabled = !IsDisabled;
            }
        }
    }
}
