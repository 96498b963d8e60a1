/*
 * Turns an IColorSet into a Xamarin.Forms ResourceDictionary whose keys are the color set's
 * property names and whose values are those properties' current values. GetColorResources builds a
 * fresh dictionary on every call and keeps no state, so the caller decides where the result is
 * merged or swapped in. Any lookup by key depends on the key strings matching these property names
 * exactly.
 */
using TelnoTor.Mobile.MelleMex.Styles.Base;
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.Themes
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of color sets.
    /// </summary>
    internal class ColorResourceRegistrator : IColorResourceRegistrator
    {
        /// <summary>
        /// A null colorSet fails at the first property read, because nameof itself never touches
        /// the instance.
        /// </summary>
        public ResourceDictionary GetColorResources(IColorSet colorSet)
        {
            // A new dictionary per call means returned dictionaries are never shared between
            // calls.
            var colorResource = new ResourceDictionary();

            // nameof turns colorSet.PageBackgroundDisabledColor into the plain string
            // PageBackgroundDisabledColor, so renaming a property in IColorSet renames its
            // resource key too. ResourceDictionary.Add throws if the key is already present, so
            // each property may appear only once in this list.
            colorResource.Add(nameof(colorSet.PageBackgroundDisabledColor), colorSet.PageBackgroundDisabledColor);
            colorResource.Add(nameof(colorSet.EditableBackgroundColor), colorSet.EditableBackgroundColor);
            colorResource.Add(nameof(colorSet.CustomVioletColor), colorSet.CustomVioletColor);
            colorResource.Add(nameof(colorSet.TextFieldTextColor), colorSet.TextFieldTextColor);
            colorResource.Add(nameof(colorSet.TitleColor), colorSet.TitleColor);
            colorResource.Add(nameof(colorSet.BlueLight), colorSet.BlueLight);
            colorResource.Add(nameof(colorSet.LightTextColor), colorSet.LightTextColor);
            colorResource.Add(nameof(colorSet.LightHightlight), colorSet.LightHightlight);
            colorResource.Add(nameof(colorSet.BlockedContent), colorSet.BlockedContent);
            colorResource.Add(nameof(colorSet.ListHeaderBackground), colorSet.ListHeaderBackground);
            // PageBackgroundDisabled and PageBackgroundDisabledColor are separate properties and
            // therefore separate keys.
            colorResource.Add(nameof(colorSet.PageBackgroundDisabled), colorSet.PageBackgroundDisabled);
            colorResource.Add(nameof(colorSet.SeparatorBorderColor), colorSet.SeparatorBorderColor);
            colorResource.Add(nameof(colorSet.SearchBarInnerColor), colorSet.SearchBarInnerColor);
            colorResource.Add(nameof(colorSet.LoginTextViewBgColor), colorSet.LoginTextViewBgColor);
            colorResource.Add(nameof(colorSet.ToastBgColor), colorSet.ToastBgColor);

            // A property missing from this list gets no resource at all, so a color added to
            // IColorSet also needs a line here before it can be found by key.
            colorResource.Add(nameof(colorSet.MainPageBackgroundColor), colorSet.MainPageBackgroundColor);
            colorResource.Add(nameof(colorSet.LabelPrimaryDark), colorSet.LabelPrimaryDark);
            colorResource.Add(nameof(colorSet.LabelPrimaryColor), colorSet.LabelPrimaryColor);
            colorResource.Add(nameof(colorSet.LabelMainColor), colorSet.LabelMainColor);
            colorResource.Add(nameof(colorSet.TitleTextColor), colorSet.TitleTextColor);
            colorResource.Add(nameof(colorSet.LabelTextColor), colorSet.LabelTextColor);
            colorResource.Add(nameof(colorSet.MainLabelTextColor), colorSet.MainLabelTextColor);
            colorResource.Add(nameof(colorSet.LabelBackgroundColor), colorSet.LabelBackgroundColor);
            colorResource.Add(nameof(colorSet.NotImportantLabelTextColor), colorSet.NotImportantLabelTextColor);
            colorResource.Add(nameof(colorSet.EditableTextColor), colorSet.EditableTextColor);
            colorResource.Add(nameof(colorSet.EditableInputText), colorSet.EditableInputText);
            colorResource.Add(nameof(colorSet.DisabledTextColor), colorSet.DisabledTextColor);
            colorResource.Add(nameof(colorSet.NonSelectableListViewBgColor), colorSet.NonSelectableListViewBgColor);
            colorResource.Add(nameof(colorSet.ControlBgColor), colorSet.ControlBgColor);
            colorResource.Add(nameof(colorSet.SignaturePadPromptTextColor), colorSet.SignaturePadPromptTextColor);
            colorResource.Add(nameof(colorSet.RedColor), colorSet.RedColor);
            colorResource.Add(nameof(colorSet.GreenColor), colorSet.GreenColor);
            colorResource.Add(nameof(colorSet.PrimaryLightDisabled), colorSet.PrimaryLightDisabled);
            colorResource.Add(nameof(colorSet.MainSecondaryColor), colorSet.MainSecondaryColor);
            colorResource.Add(nameof(colorSet.PrimaryBlond), colorSet.PrimaryBlond);
            colorResource.Add(nameof(colorSet.SecondaryBackgroundColor), colorSet.SecondaryBackgroundColor);
            colorResource.Add(nameof(colorSet.Link), colorSet.Link);
            colorResource.Add(nameof(colorSet.OrangeColor), colorSet.OrangeColor);

            // The caller owns the returned dictionary.
            return colorResource;
        }
    }
}
