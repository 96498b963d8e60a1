/*
 * A button that shows its border and text in DisableStateColor while disabled and puts its earlier
 * colors back when enabled again. The colors are saved in two private fields at the moment
 * IsEnabled turns false, and OnPropertyChanged reads them when IsEnabled turns true. The colors
 * restored on enable are therefore whatever was set before the most recent disable.
 */
using Xamarin.Forms;
using static TelnoTor.Mobile.MelleMex.Styles.AppStyles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class BorderButton : PrimaryButton
    {
        /// <summary>
        /// Defaults to ColorSet.PrimaryBlond, and this one value colors both the border and the
        /// text while the button is disabled.
        /// </summary>
        public static readonly BindableProperty DisableStateColorProperty =
            BindableProperty.Create(nameof(DisableStateColor),
                typeof(Color),
                typeof(BorderButton),
                ColorSet.PrimaryBlond,
                BindingMode.TwoWay);

        public Color DisableStateColor
        {
            get { return (Color) GetValue(DisableStateColorProperty); }

            set
            {
                // Returning early on an equal value skips both SetValue and the extra change
                // notification.
                if (DisableStateColor == value)
                    return;

                SetValue(DisableStateColorProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty LineBreakModeProperty =
            BindableProperty.Create(nameof(LineBreakMode),
                typeof(LineBreakMode),
                typeof(BorderButton),
                LineBreakMode.MiddleTruncation,
                BindingMode.TwoWay);

        public LineBreakMode LineBreakMode
        {
            get { return (LineBreakMode) GetValue(LineBreakModeProperty); }

            set
            {
                if (LineBreakMode == value)
                    return;

                SetValue(LineBreakModeProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// These hold the enabled-state colors captured at disable time, so they are only
        /// meaningful after the button has been disabled at least once.
        /// </summary>
        private Color _preSetBorderColor;
        private Color _preSetTextColor;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The base call runs first, so IsEnabled here already holds its new value.
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                if (IsEnabled)
                {
                    BorderColor = _preSetBorderColor;
                    TextColor = _preSetTextColor;
                }
                else
                {
                    _preSetBorderColor = BorderColor;
                    _preSetTextColor = TextColor;
                    BorderColor = DisableStateColor;
                    TextColor = DisableStateColor;
                }
            }
        }

    }
}
