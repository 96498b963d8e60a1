/*
 * Builds one theme's styles for text entries, multiline editors, pickers and date/time pickers
 * from a font size, a colour set and a caller-supplied base style for fixed-title containers. The
 * styles form BasedOn chains. A style for a stock control such as Entry holds the shared setters,
 * a style for the derived control inherits it, and narrower variants inherit again and override
 * selected setters. Styles keyed by their TargetType's full name act as implicit styles for that
 * type, while styles with a Class are keyed by that string and must be requested by key. Each call
 * returns a new dictionary holding new Style objects.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Styles.Base;
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Styles.Controls
{
    /// <summary>
    /// Holds no state: every value comes from the arguments or from static members of Texts,
    /// Dimensions and StyleKeys, so one instance can build styles for any colour set.
    /// </summary>
    internal class MultiThemeEditableControlStyle : IMultiThemeControlStyle
    {
        /// <summary>
        /// fontSize goes into every FontSize setter and, through Dimensions.GetFontSizeG1, into the
        /// login-page entry. fixedTitleControlBaseStyle is used only as a BasedOn parent.
        /// Xamarin.Forms requires a BasedOn style's TargetType to be compatible with the derived
        /// style's, so it must suit FixedTitleEditor and FixedTitle.
        /// </summary>
        public ResourceDictionary CreateControlsStyles(double fontSize, Style fixedTitleControlBaseStyle, IColorSet colorSet)
        {
			// Root of the entry chain. Its placeholder text, layout options and
			// Dimensions.DefaultControlPadding margin reach every entry style below unless a
			// descendant sets the same property.
			Style styleExtendedEntry = new Style(typeof(Entry))
			{
				Setters =
				{
					new Setter
					{
						Property = Entry.FontSizeProperty,
						Value = fontSize,
					},
					new Setter
					{
						Property = Entry.BackgroundColorProperty,
						Value = colorSet.EditableBackgroundColor,
					},
					new Setter
					{
						Property = Entry.TextColorProperty,
						Value = colorSet.EditableTextColor,
					},
					new Setter
					{
						Property = Entry.PlaceholderProperty,
						Value = Texts.FixedTitleEditorTapToEnter,
					},
					new Setter
					{
						Property = Entry.PlaceholderColorProperty,
						Value = colorSet.LightTextColor,
					},
					new Setter
					{
						Property = View.VerticalOptionsProperty,
						Value = LayoutOptions.Center,
					},
					new Setter
					{
						Property = View.HorizontalOptionsProperty,
						Value = LayoutOptions.FillAndExpand,
					},
					new Setter
					{
						Property = View.MarginProperty,
						Value = Dimensions.DefaultControlPadding,
					},
				}
			};

			// An implicit style applies only to its exact TargetType unless told otherwise.
			// Without this copy, ExtendedEntry controls would not pick up the Entry setters. It
			// adds no setters of its own.
			Style extendedEntryStyle = new Style(typeof(ExtendedEntry))
			{
				BasedOn = styleExtendedEntry
			};

			// In a BasedOn chain the derived style's setter wins for the same property. Here the
			// inherited margin of Dimensions.DefaultControlPadding becomes 0 and padding becomes
			// 0. The colours repeat the base values.
			Style fixedTitleEntryControlStyle = new Style(typeof(ExtendedEntry))
			{
				BasedOn = extendedEntryStyle,
				Class = StyleKeys.FixedTitleEntryControlStyle,
				Setters =
				{
					new Setter
					{
						Property = ExtendedEntry.PaddingProperty,
						Value = 0,
					},
					new Setter
					{
						Property = View.MarginProperty,
						Value = 0,
					},
					new Setter
					{
						Property = Entry.BackgroundColorProperty,
						Value = colorSet.EditableBackgroundColor,
					},
					new Setter
					{
						Property = Entry.TextColorProperty,
						Value = colorSet.EditableTextColor,
					},
				}
			};

			// Keeps the parent's zero spacing but swaps the colours to MainSecondaryColor
			// background and TextFieldTextColor text. The margin ends up as an all-zero Thickness.
			// Registered under the same StyleKeys string as its Class.
			Style extendedEntryButtonStyle = new Style(typeof(ExtendedEntry))
			{
				BasedOn = fixedTitleEntryControlStyle,
				Class = StyleKeys.FixedTitleEntryButtonControlStyle,
				Setters =
				{
					new Setter
					{
						Property = View.MarginProperty,
						Value = 0
					},
					new Setter
					{
						Property = ExtendedEntry.PaddingProperty,
						Value = 0
					},
					new Setter
					{
						Property = Entry.BackgroundColorProperty,
						Value = colorSet.MainSecondaryColor
					},
					new Setter
					{
						Property = Entry.TextColorProperty,
						Value = colorSet.TextFieldTextColor
					},
					new Setter
					{
						Property = View.MarginProperty,
						Value = new Thickness(0, 0, 0, 0)
					},
				}
			};


			// Editor counterpart of the Entry root. It sets no margin, and its placeholder uses
			// TitleTextColor, where the entry uses LightTextColor.
			Style styleExtendedEditor = new Style(typeof(Editor))
			{
				Setters =
				{
					new Setter
					{
						Property = Editor.FontSizeProperty,
						Value = fontSize,
					},
					new Setter
					{
						Property = Editor.TextColorProperty,
						Value = colorSet.EditableTextColor
					},
					new Setter
					{
						Property = Editor.BackgroundColorProperty,
						Value = colorSet.EditableBackgroundColor,
					},
					new Setter
					{
						Property = View.VerticalOptionsProperty,
						Value = LayoutOptions.Center,
					},
					new Setter
					{
						Property = View.HorizontalOptionsProperty,
						Value = LayoutOptions.FillAndExpand,
					},
					new Setter
					{
						Property = Editor.PlaceholderProperty,
						Value = Texts.FixedTitleEditorTapToEnter,
					},
					new Setter
					{
						Property = Editor.PlaceholderColorProperty,
						Value = colorSet.TitleTextColor,
					}
				}
			};

			// Lets ExtendedEditor inherit the Editor setters implicitly. It adds padding from
			// Dimensions.DefaultControlWithOutTitlePadding.
			Style extendedEditorStyle = new Style(typeof(ExtendedEditor))
			{
				BasedOn = styleExtendedEditor,
				Setters =
				{
					new Setter
					{
						Property = ExtendedEditor.PaddingProperty,
						Value = Dimensions.DefaultControlWithOutTitlePadding,
					},
					new Setter
					{
						Property = Editor.TextColorProperty,
						Value = colorSet.EditableTextColor
					},
				}
			};

			// Variant for editors inside a fixed-title container. Padding drops from
			// DefaultControlWithOutTitlePadding to 0, and margin is set to 0.
			Style fixedTitleEditorControlStyle = new Style(typeof(ExtendedEditor))
			{
				BasedOn = extendedEditorStyle,
				Class = StyleKeys.FixedTitleEditorControlStyle,
				Setters =
				{
					new Setter
					{
						Property = ExtendedEditor.PaddingProperty,
						Value = 0,
					},
					new Setter
					{
						Property = View.MarginProperty,
						Value = 0,
					}
				}
			};

			// Only forwards the caller's base style, so FixedTitleEditor instances receive it as
			// their implicit style.
			Style fixedTitleBaseStyle2 = new Style(typeof(FixedTitleEditor))
			{
				BasedOn = fixedTitleControlBaseStyle,
			};

			// Root of the picker chain. Its Title text comes from Texts.ExtendedPickerTitle, and
			// its colours match the entry and editor roots.
			Style stylePicker = new Style(typeof(Picker))
			{
				Setters =
				{
					new Setter
					{
						Property = View.VerticalOptionsProperty,
						Value = LayoutOptions.Center,
					},
					new Setter
					{
						Property = View.HorizontalOptionsProperty,
						Value = LayoutOptions.FillAndExpand,
					},
					new Setter
					{
						Property = Picker.TextColorProperty,
						Value = colorSet.EditableTextColor,
					},
					new Setter
					{
						Property = Picker.TitleProperty,
						Value = Texts.ExtendedPickerTitle,
					},
					new Setter
					{
						Property = Picker.FontSizeProperty,
						Value = fontSize,
					},
					new Setter
					{
						Property = Picker.BackgroundColorProperty,
						Value = colorSet.EditableBackgroundColor,
					},
				}
			};

			// Empty derived style whose only job is to make the Picker setters reach
			// ExtendedPicker implicitly.
			Style extendedPickerStyle = new Style(typeof(ExtendedPicker))
			{
				BasedOn = stylePicker
			};

			// Adds padding through ExtendedPicker.PaddingProperty. This is valid here because the
			// chain ties MultilineTextPicker to the ExtendedPicker style.
			Style multilineTextPickerStyle = new Style(typeof(MultilineTextPicker))
			{
				BasedOn = extendedPickerStyle,
				Setters =
				{
					new Setter
					{
						Property = ExtendedPicker.PaddingProperty,
						Value = Dimensions.DefaultControlWithOutTitlePadding,
					},
				}
			};

			// Fixed-title variant, keyed by StyleKeys.FixedTitleBindablePickerControlStyle.
			// Padding and margin are zero, as in the entry and editor variants.
			Style multilineTextPickerControlStyle = new Style(typeof(MultilineTextPicker))
			{
				BasedOn = multilineTextPickerStyle,
				Class = StyleKeys.FixedTitleBindablePickerControlStyle,
				Setters =
				{
					new Setter
					{
						Property = ExtendedPicker.PaddingProperty,
						Value = 0,
					},
					new Setter
					{
						Property = View.MarginProperty,
						Value = 0,
					}
				}
			};

			// Not put into the dictionary. It serves only as the shared parent of the date and
			// time picker container styles below.
			Style pickerControlBaseStyle = new Style(typeof(FixedTitle))
			{
				BasedOn = fixedTitleControlBaseStyle,
			};

			Style datePickerControlBaseStyle = new Style(typeof(FixedTitleDatePickerWithButton))
			{
				BasedOn = pickerControlBaseStyle,
			};

			Style timePickerControlBaseStyle = new Style(typeof(FixedTitleTimePickerWithButton))
			{
				BasedOn = pickerControlBaseStyle,
			};
			
			// Also not registered itself. It gives the date and time picker styles their
			// fill-and-center layout, zero margin and editable background.
			Style containerStyle = new Style(typeof(View))
			{
				Setters =
				{
					new Setter
					{
						Property = View.HorizontalOptionsProperty,
						Value = LayoutOptions.FillAndExpand,
					},
					new Setter
					{
						Property = View.VerticalOptionsProperty,
						Value = LayoutOptions.Center,
					},
					new Setter
					{
						Property = View.MarginProperty,
						Value = 0,
					},
					new Setter
					{
						Property = View.BackgroundColorProperty,
						Value = colorSet.EditableBackgroundColor
					},
				}
			};

			// Date picker text uses EditableInputText rather than the EditableTextColor used by
			// the other inputs. The style is reachable only by its Class key.
			var pickerDateStyle = new Style(typeof(ExtendedDatePicker))
			{
				BasedOn = containerStyle,
				Class = StyleKeys.FixedTitleDatePickerWithButtonControlStyle,
				Setters =
				{
					new Setter
					{
						Property = DatePicker.TextColorProperty,
						Value = colorSet.EditableInputText
					},
					new Setter
					{
						Property = DatePicker.FontSizeProperty,
						Value = fontSize,
					},
				}
			};

			// Mirrors the date picker style for ExtendedTimePicker, with the same colour and font
			// size.
			var pickerTimeStyle = new Style(typeof(ExtendedTimePicker))
			{
				BasedOn = containerStyle,
				Class = StyleKeys.FixedTitleTimePickerWithButtonControlStyle,
				Setters =
				{
					new Setter
					{
						Property = TimePicker.TextColorProperty,
						Value = colorSet.EditableInputText
					},
					new Setter
					{
						Property = TimePicker.FontSizeProperty,
						Value = fontSize,
					},
				}
			};

			// Registered under the literal key "LoginPageExtendedEntryStyle", so it is never
			// applied implicitly. On top of the ExtendedEntry setters it applies a -2 bottom
			// margin, a numeric keyboard, a transparent background overriding the inherited one,
			// and a font size derived from fontSize.
			Style zoneTestNumberPickerStyleTest = new Style(typeof(ExtendedEntry))
			{
				BasedOn = extendedEntryStyle,
				Setters =
				{
					new Setter
					{
						Property = View.MarginProperty,
						Value = new Thickness(0, 0, 0, -2),
					},
					new Setter
					{
						Property = Entry.FontSizeProperty,
						Value = Dimensions.GetFontSizeG1(fontSize)
					},
					new Setter
					{
						Property = InputView.KeyboardProperty,
						Value = Keyboard.Numeric
					},
					new Setter
					{
						Property = Entry.BackgroundColorProperty,
						Value = Xamarin.Forms.Color.Transparent
					},
				}
			};

			// Each initializer entry calls ResourceDictionary.Add, which throws on a duplicate
			// key, so every type name and Class string here must differ. Keying by
			// TargetType.FullName matches how Xamarin.Forms stores implicit styles; the other keys
			// are explicit.
			var resources = new ResourceDictionary
			{
				{ styleExtendedEntry.TargetType.FullName, styleExtendedEntry },
				{ extendedEntryStyle.TargetType.FullName, extendedEntryStyle },
				{ styleExtendedEditor.TargetType.FullName, styleExtendedEditor },
				{ extendedEditorStyle.TargetType.FullName, extendedEditorStyle },
				{ fixedTitleEditorControlStyle.Class, fixedTitleEditorControlStyle },
				{ fixedTitleBaseStyle2.TargetType.FullName, fixedTitleBaseStyle2 },
				{ stylePicker.TargetType.FullName, stylePicker },
				{ extendedPickerStyle.TargetType.FullName, extendedPickerStyle},
				{ multilineTextPickerStyle.TargetType.FullName, multilineTextPickerStyle},
				{ multilineTextPickerControlStyle.Class, multilineTextPickerControlStyle },
				{ pickerDateStyle.Class, pickerDateStyle },
				{ pickerTimeStyle.Class, pickerTimeStyle },
				{ fixedTitleEntryControlStyle.Class, fixedTitleEntryControlStyle },
				{ datePickerControlBaseStyle.TargetType.FullName, datePickerControlBaseStyle },
				{ timePickerControlBaseStyle.TargetType.FullName, timePickerControlBaseStyle },
				{ StyleKeys.FixedTitleEntryButtonControlStyle, extendedEntryButtonStyle },
				{ "LoginPageExtendedEntryStyle", zoneTestNumberPickerStyleTest}
			};
			return resources;
		}
    }
}
