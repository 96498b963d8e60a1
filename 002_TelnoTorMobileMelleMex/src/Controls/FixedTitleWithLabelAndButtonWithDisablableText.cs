using System.Runtime.CompilerServices;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled value with a side button whose text turns to the disabled colour while the row is
    /// disabled.
    /// </summary>
    public class FixedTitleWithLabelAndButtonWithDisablableText : FixedTitleWithLabelAndButton
    {
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsEnabledProperty.PropertyName && Control != null)
            {
                Control.TextColor = IsEnabled ? AppStyles.ColorSet.EditableTextColor : AppStyles.ColorSet.DisabledTextColor;
            }
        }
    }
}
