/*
 * Supplies the light theme's palette through IColorSet, with the same members as the dark set.
 * ColorSetFactory returns it for Theme.Light and for any theme it does not list. Values are fixed
 * RGB triples, named Xamarin.Forms colours, or forwards to other properties here. Many text roles
 * share the dark navy (9, 22, 41), and Red, Green, GreenishYellow, Link and Orange match the dark
 * set.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.ColorSets
{
    public class LightColorSet : IColorSet
    {
        public Color PageBackgroundDisabledColor => Color.FromRgb(229, 229, 229);

        public Color MainPageBackgroundColor => Color.FromRgb(243, 243, 244);

        public Color SecondaryBackgroundColor => Color.White;

        public Color MainSecondaryColor => Color.White;

        public Color CustomVioletColor => Color.FromRgb(157, 78, 218);

        /// <summary>
        /// Transparent, so non-selectable lists show whatever lies behind them instead of a fill of
        /// their own.
        /// </summary>
        public Color NonSelectableListViewBgColor => Color.Transparent;

        public Color TextFieldTextColor => Color.FromRgb(9,22,41);

        public Color TitleColor => Color.FromRgb(9,22,41);

        /// <summary>
        /// Follows TitleColor, giving navy (9, 22, 41) for the signature pad prompt.
        /// </summary>
        public Color SignaturePadPromptTextColor => TitleColor;

        public Color BlueLight => Color.FromRgb(0, 96, 165);

        public Color LightTextColor => Color.FromRgb(132, 134, 138);

        public Color LightHightlight => Color.FromRgb(254, 240, 240);

        public Color BlockedContent => Color.Black;

        public Color ListHeaderBackground => Color.FromRgb(229, 229, 229);

        public Color PageBackgroundDisabled => Color.FromRgb(229, 229, 229);

        public Color SeparatorBorderColor => Color.FromRgb(228, 228, 242);

        public Color MultiLineTextPickerSeparatorColor => Color.DarkGray;

        public Color SearchBarInnerColor => Color.FromRgb(81, 98, 110);

        public Color LoginTextViewBgColor => Color.White;

        /// <summary>
        /// Dark toast background, the reverse of the dark set's light one.
        /// </summary>
        public Color ToastBgColor => Color.FromRgb(46,48,49);

        public  Color ControlBgColor => Color.White;

        public Color RedColor => Color.FromRgb(235, 1, 1);

        public Color GreenColor => Color.FromRgb(126, 211, 33);

        public Color GreenishYellow => Color.FromRgb(197, 226, 0);

        public Color PrimaryLightDisabled => Color.FromRgb(163, 164, 168);

        public Color PrimaryBlond => Color.FromRgb(193, 197, 201);

        public Color Link => Color.FromRgb(0, 128, 255);

        public Color OrangeColor => Color.Orange;

        public Color LabelPrimaryDark => Color.FromRgb(9, 22, 41);

        public Color LabelPrimaryColor => Color.FromRgb(85, 85, 86);

        /// <summary>
        /// Mirrors MainPageBackgroundColor, giving (243, 243, 244).
        /// </summary>
        public Color LabelMainColor => MainPageBackgroundColor;

        public Color TitleTextColor => Color.FromRgb(132, 134, 138);

        public Color LabelTextColor => Color.FromRgb(0, 98, 2);

        /// <summary>
        /// Forwards to LabelTextColor, so both are (0, 98, 2) here; in the dark set they differ.
        /// </summary>
        public Color GreenTextColor => LabelTextColor;

        public Color MainLabelTextColor => Color.FromRgb(85, 85, 86);

        public Color LabelBackgroundColor => Color.White;

        /// <summary>
        /// Plain black here, while the dark set forwards this role to LabelPrimaryDark.
        /// </summary>
        public Color NotImportantLabelTextColor => Color.Black;

        public Color EditableBackgroundColor => LabelBackgroundColor;

        public Color EditableTextColor => Color.FromRgb(9, 22, 41);

        public Color EditableInputText => TextFieldTextColor;

        public Color DisabledTextColor => Color.FromRgb(192,197,201);
    }
}
