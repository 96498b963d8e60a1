/*
 * Exposes one theme's palette as read-only Xamarin.Forms colors for pages, lists, labels, editable
 * fields and controls. Each theme supplies its own implementation, and styles read colors only
 * through these getters, so adding a member obliges every implementation to provide it.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.ColorSets
{
    public interface IColorSet
    {
        /// <summary>
        /// Both this member and PageBackgroundDisabled are declared, so each implementation must
        /// supply both, even where they are the same color.
        /// </summary>
        Color PageBackgroundDisabledColor{get;}

        Color MainPageBackgroundColor { get; }

        Color SecondaryBackgroundColor { get; }

        Color MainSecondaryColor { get; }

        Color CustomVioletColor { get; }

        Color NonSelectableListViewBgColor { get; }

        Color TextFieldTextColor { get; }

        Color TitleColor { get; }

        Color SignaturePadPromptTextColor { get; }

        Color BlueLight { get; }

        Color LightTextColor { get; }

        Color LightHightlight { get;  }

        Color BlockedContent { get; }

        Color ListHeaderBackground { get; }

        Color PageBackgroundDisabled { get; }

        Color SeparatorBorderColor { get; }

        Color MultiLineTextPickerSeparatorColor { get; }

        Color SearchBarInnerColor { get; }

        Color LoginTextViewBgColor { get; }

        Color ToastBgColor { get; }

        /*Controls*/
        Color ControlBgColor { get; }

        /// <summary>
        /// From here the members cover controls and labels: status colors, links, and text colors
        /// for labels and editable inputs.
        /// </summary>
        Color RedColor { get; }

        Color GreenColor { get; }

        Color GreenishYellow { get; }

        Color PrimaryLightDisabled { get; }

        Color PrimaryBlond { get; }

        Color Link { get; }

        Color OrangeColor { get; }

        Color LabelPrimaryDark { get; }

        Color LabelPrimaryColor { get; }

        Color LabelMainColor { get; }

        Color TitleTextColor { get; }

        Color LabelTextColor { get; }

        Color GreenTextColor { get; }

        Color MainLabelTextColor { get; }

        Color LabelBackgroundColor { get; }

        Color NotImportantLabelTextColor { get; }

        /// <summary>
        /// The editable background, text and input text colors are separate members, so each can be
        /// themed on its own.
        /// </summary>
        Color EditableBackgroundColor { get; }

        Color EditableTextColor { get; }

        Color EditableInputText { get; }

        Color DisabledTextColor { get; }
    }
}
