/*
 * Supplies the dark theme's palette through IColorSet, and ColorSetFactory returns it for
 * Theme.Dark. Each property builds a fixed RGB colour, returns a named Xamarin.Forms colour, or
 * forwards to another property of this class. Several backgrounds share the same dark blue (24,
 * 34, 45), and many text roles share grey (166, 166, 166). A new Color is made on every read, so
 * nothing is cached.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.ColorSets
{
    public class DarkColorSet : IColorSet
    {
        /// <summary>
        /// Same value as PageBackgroundDisabled further down; the two are separate members, so
        /// changing one leaves the other as it was.
        /// </summary>
        public Color PageBackgroundDisabledColor => Color.FromRgb(50, 50, 50);

        public Color MainPageBackgroundColor => Color.FromRgb(24, 34, 45);

        public Color SecondaryBackgroundColor => Color.FromRgb(24, 34, 45);

        public Color MainSecondaryColor => Color.FromRgb(33, 48, 64);

        public Color CustomVioletColor => Color.FromRgb(157, 78, 218);

        public Color NonSelectableListViewBgColor => Color.FromRgb(24, 34, 45);

        public Color TextFieldTextColor => Color.FromRgb(166, 166, 166);

        public Color TitleColor => Color.FromRgb(166,166,166);

        /// <summary>
        /// Follows TitleColor, so changing the title grey also changes the signature pad prompt.
        /// </summary>
        public Color SignaturePadPromptTextColor => TitleColor;

        public Color BlueLight => Color.FromRgb(46, 166, 255);

        public Color LightTextColor => Color.FromRgb(166, 166, 166);

        public Color LightHightlight => Color.FromRgb(89, 52, 63);

        public Color BlockedContent => Color.Gray;

        public Color ListHeaderBackground => Color.FromRgb(33, 48, 64);

        public Color PageBackgroundDisabled => Color.FromRgb(50, 50, 50);

        public Color SeparatorBorderColor => Color.FromRgb(24, 34, 45);

        public Color MultiLineTextPickerSeparatorColor => Color.FromRgb(105,113,120);

        public Color SearchBarInnerColor => Color.FromRgb(24,34,45);

        public Color LoginTextViewBgColor => Color.FromRgb(81,88,96);

        /// <summary>
        /// A light toast background on this dark palette, the reverse of the light set's dark
        /// toast.
        /// </summary>
        public Color ToastBgColor => Color.FromRgb(232,235,242);

        /// <summary>
        /// White in both sets, so controls keep a light background whichever theme is chosen.
        /// </summary>
        public  Color ControlBgColor => Color.White;

        public Color RedColor => Color.FromRgb(235,1,1);

        public Color GreenColor => Color.FromRgb(126, 211, 33);

        public Color GreenishYellow => Color.FromRgb(197, 226, 0);

        public Color PrimaryLightDisabled => Color.FromRgb(163, 164, 168);

        public Color PrimaryBlond => Color.FromRgb(193, 197, 201);

        public Color Link => Color.FromRgb(0, 128, 255);

        public Color OrangeColor => Color.Orange;

        public Color LabelPrimaryDark => Color.FromRgb(166, 166, 166);

        public Color LabelPrimaryColor => Color.FromRgb(33, 48, 64);

        /// <summary>
        /// Mirrors MainPageBackgroundColor, giving (24, 34, 45) here.
        /// </summary>
        public Color LabelMainColor => MainPageBackgroundColor;

        public Color TitleTextColor => Color.FromRgb(166, 166, 166);

        public Color LabelTextColor => Color.FromRgb(193, 197, 201);

        public Color GreenTextColor => Color.FromRgb(9, 173, 12);

        public Color MainLabelTextColor => Color.FromRgb(193, 197, 201);

        public Color LabelBackgroundColor => Color.FromRgb(33, 48, 64);

        /// <summary>
        /// Forwards to LabelPrimaryDark, so both resolve to grey (166, 166, 166).
        /// </summary>
        public Color NotImportantLabelTextColor => LabelPrimaryDark;

        /// <summary>
        /// Editable fields take the label background (33, 48, 64) rather than a value of their own.
        /// </summary>
        public Color EditableBackgroundColor => LabelBackgroundColor;

        public Color EditableTextColor => Color.FromRgb(193, 197, 201);

        /// <summary>
        /// Forwards to TextFieldTextColor, so input text and text-field text change together.
        /// </summary>
        public Color EditableInputText => TextFieldTextColor;

        public Color DisabledTextColor => Color.FromRgb(95, 99, 104);
    }
}
