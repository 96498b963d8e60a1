/*
 * Gives the editor a bindable Padding and a switch that strips its effects; Padding here only
 * stores the value and raises property changes for the platform renderer to read.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Editor with inner padding, applied by the platform renderer; it is an ITextInput, so the
    /// input behaviours can drive it.
    /// </summary>
    public class ExtendedEditor : Editor, ITextInput
    {
        /// <summary>
        /// Defaults to an all-zero Thickness, so there is no inner padding unless one is set.
        /// </summary>
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ExtendedEditor), default(Thickness), BindingMode.OneWay);

        /// <summary>
        /// False takes the effects off the editor.
        /// </summary>
        public static readonly BindableProperty IsEffectsAppliedProperty =
            BindableProperty.Create(nameof(IsEffectsApplied), typeof(bool), typeof(ExtendedEditor), true, BindingMode.OneWay,
                propertyChanged: IsEffectsAppliedPropertyChanged);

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

        public bool IsEffectsApplied
        {
            get => (bool)GetValue(IsEffectsAppliedProperty);
            set
            {
                if (IsEffectsApplied == value) return;
                SetValue(IsEffectsAppliedProperty, value);
                OnPropertyChanged(nameof(IsEffectsApplied));
            }
        }

        private static void IsEffectsAppliedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only a change to false acts: every effect is removed, and setting true again does
            // not bring them back; effects added after that are kept.
            if (!(bool)newValue)
            {
                ((ExtendedEditor)bindable).Effects.Clear();
            }
        }
    }
}
