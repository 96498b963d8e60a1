/*
 * Entry with a fixed title whose inner control's text color tracks the enabled state: the app's
 * editable text color while enabled, and the bindable DisabledTextColor while disabled. After the
 * base builds the inner control, CreateControl gives it its own style class, and OnPropertyChanged
 * recolors it on every IsEnabled change.
 */
using System.Runtime.CompilerServices;
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.Extensions;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class FixedTitleEntryWithDisablableText : FixedTitleEntry
    {
        public static readonly BindableProperty DisabledTextColorProperty = BindableProperty.Create(nameof(DisabledTextColor), typeof(Color), typeof(FixedTitleEntryWithDisablableText), (Color?)null, BindingMode.OneWay, null, null);

        public Color DisabledTextColor
        {
            get => (Color)GetValue(DisabledTextColorProperty);
            set
            {
                // Equal values return early, so there is no SetValue and no extra change
                // notification.
                if (DisabledTextColor == value)
                {
                    return;
                }
                SetValue(DisabledTextColorProperty, value);
                OnPropertyChanged(nameof(DisabledTextColor));
            }
        }

        protected override void CreateControl()
        {
            base.CreateControl();
            Control.SetStyleWithClass(StyleKeys.FixedTitleEntryWithDisablableTextControlStyle);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only IsEnabled changes recolor the text.
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                Control.TextColor = IsEnabled ? AppStyles.ColorSet.EditableTextColor : DisabledTextColor;
            }
        }
    }
}
