/*
 * Keys for looking styles up in the theme dictionary through AppStyles.GetStyle. Dotted keys name
 * a styled part inside a composite control, in the form control name then part. The other keys are
 * plain names. Static readonly keys are set at type initialization, while const keys can also
 * appear in attribute arguments and switch labels.
 */
using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Styles
{
    public static class StyleKeys
    {
        /// <summary>
        /// The same key that AppStyles.GetStyle&lt;CaptionLabel&gt;() builds, because both use the
        /// type's full name.
        /// </summary>
        public static readonly string CaptionLabelStyle = typeof(CaptionLabel).FullName;
        public static readonly string FixedTitleBindablePickerControlStyle = "FixedTitleBindablePicker.MultilineTextPicker";
        public static readonly string FixedTitleEditorControlStyle = "FixedTitleEditor.ExtendedEditor";
        public static readonly string FixedTitleEntryControlStyle = "FixedTitleEntry.ExtendedEntry";
        public static readonly string FixedTitleEntryWithDisablableTextControlStyle = "FixedTitleEntryWithDisablableText.ExtendedEntry";
        public static readonly string FixedTitleEntryButtonControlStyle = "FixedTitleEntryButton.ExtendedEntry";

        /// <summary>
        /// Name of a generic type definition carries a backtick and its arity, so with one type
        /// parameter this key is "FixedTitleControlBase`1.Title".
        /// </summary>
        public static readonly string FixedTitleControlBaseTitleStyle = $"{typeof(FixedTitleControlBase<>).Name}.Title";

        /// <summary>
        /// nameof yields the bare identifier without its namespace, so the key is
        /// "SystemInTestCellTitle.Title".
        /// </summary>
        public static readonly string SystemInTestCellTitleTitleStyle = $"{nameof(SystemInTestCellTitle)}.Title";

        public static readonly string FixedTitleWithButtonTitleStyle = "FixedTitleWithButton.Title";
        public static readonly string FixedTitleLabelControlStyle = "FixedTitleLabel.Label";

        public static readonly string FixedTitleWithLabelAndButtonControlStyle = "FixedTitleWithLabelAndButton.Label";

        public static readonly string FixedTitleSwitchControlTitleStyle = "FixedTitleSwitchControl.Title";

        public static readonly string FixedTitleWithLabelAndCheckboxCheckboxStyle = "FixedTitleWithLabelAndCheckbox.Checkbox";

        public static readonly string FixedTitleRadioGroupControlStyle = "FixedTitleRadioGroup.RadioGroup";

        /// <summary>
        /// Joined with a hyphen instead of a dot, and it must match the dictionary entry character
        /// for character.
        /// </summary>
        public static readonly string LayoutHeaderStyle = "FixedTitleWithButton-header";

        public static readonly string AreaLayoutTitleStyle = "AreaLayout.FixedTitleWithButton";

        public static readonly string FixedTitleDatePickerWithButtonControlStyle = "FixedTitleDatePickerWithButton.ExtendedDatePicker";

        public static readonly string FixedTitleTimePickerWithButtonControlStyle = "FixedTitleTimePickerWithButton.ExtendedTimePicker";

        
        /// <summary>
        /// Each const key from here on equals its own member name.
        /// </summary>
        public const string JobPartItemNoAndDescrPlaceholderStyle = "JobPartItemNoAndDescrPlaceholderStyle";

        public const string FixedButtonStyle = "FixedButtonStyle";

        public const string LoginButtonStyle = "LoginButtonStyle";

        public const string TcdHoursValueLabelStyle = "TcdHoursValueLabelStyle";

        public const string MarkerLabelStyle = "MarkerLabelStyle";

        public const string CaptionErrorLabelStyle = "CaptionErrorLabelStyle";

        public const string PrimaryLightInfoLabel = "PrimaryLightInfoLabel";

        public const string TappableViewStyle = "TappableViewStyle";

        public const string LoginPageFrameStyle = "LoginPageFrameStyle";

        public const string HorizontalStackLayoutStyle = "HorizontalStackLayoutStyle";

        public const string LoginPageStackLayoutStyle = "LoginPageStackLayoutStyle";

        public const string LoginPageExtendedEntryStyle = "LoginPageExtendedEntryStyle";

        public const string ToastViewFrameStyle = "ToastViewFrameStyle";

        public const string MultiThemeControlStackLayout = "MultiThemeControlStackLayout";

        public const string RadioButtonStyle = "RadioButtonStyle";

        public const string LoginPageLabelStyle = "LoginPageLabelStyle";

        public const string LoginPageVersionLabelStyle = "LoginPageVersionLabelStyle";

        public const string LoginPageErrorLabelStyle = "LoginPageErrorLabelStyle";

        public const string LoginPageErrorLabelCenteredStyle = "LoginPageErrorLabelCenteredStyle";

        public const string DataNotificationInfoLabelStyle = "DataNotificationInfoLabelStyle";

        public const string LoginPageUpdateLabelStyle = "LoginPageUpdateLabelStyle";

        /// <summary>
        /// Spelled the way bool.ToString() renders true and false.
        /// </summary>
        public static readonly string True = "True";
        public static readonly string False = "False";

        public const string DarkValidStyle = "DarkValidStyle";
    }
}
