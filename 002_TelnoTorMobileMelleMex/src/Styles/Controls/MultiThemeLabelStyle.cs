/*
 * Builds the styles for label-like and fixed-title controls from one font size and one color set,
 * and returns them in a single ResourceDictionary. The one method first creates every Style as a
 * local and chains them through BasedOn. controlStyle is the root for the label types, and the
 * caller's fixedTitleControlBaseStyle is the root for the fixed-title types. Derived styles
 * override or add setters. Styles keyed by TargetType.FullName act as implicit styles for that
 * exact type; the rest are keyed by a Class string or a literal name and must be referenced by
 * that key.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Extensions;

namespace TelnoTor.Mobile.MelleMex.Styles.Controls
{
    /// <summary>
    /// Implements the shared IMultiThemeControlStyle contract for label-like controls. It keeps no
    /// fields, so what it returns depends only on the arguments passed to CreateControlsStyles.
    /// </summary>
    class MultiThemeLabelStyle : Base.IMultiThemeControlStyle
    {
        /// <summary>
        /// Returns a new dictionary on each call. fontSize is set unchanged on several styles, and
        /// the Dimensions helpers derive the other sizes from it. fixedTitleControlBaseStyle is the
        /// root of the fixed-title styles and is not itself added to the result. colorSet supplies
        /// every theme color. The method is virtual, so a subclass can replace the whole set.
        /// </summary>
        public virtual ResourceDictionary CreateControlsStyles(double fontSize, Style fixedTitleControlBaseStyle, IColorSet colorSet)
        {
            // Root of the label chain and the implicit style for plain Label. Implicit styles
            // apply only to their exact target type. Subclasses such as Title or TextLabel
            // therefore get these four setters only through styles that have controlStyle
            // somewhere up their BasedOn chain.
            var controlStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value= fontSize},
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.MainLabelTextColor},
                    new Setter {Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
                }
            };

            // Implicit Title style. It keeps the word wrap and vertical options of controlStyle,
            // and replaces the color with TitleTextColor and the size with
            // GetFontSizeL2(fontSize). Several styles below build on it, so a change here reaches
            // them unless they set the same property again.
            var titleStyle = new Style(typeof(Title))
            {
                BasedOn = controlStyle,
                Setters =
                {
                    new Setter {Property = Title.TextColorProperty, Value = colorSet.TitleTextColor },
                    new Setter {Property = Title.FontSizeProperty, Value = Dimensions.GetFontSizeL2(fontSize) }
                }
            };

            // A later setter on the same property wins over the base. This header therefore ends
            // with the L3 size instead of L2, TitleTextColor from titleStyle, word wrap and
            // CenterAndExpand from controlStyle, and a margin of 10,10,10,4 (left, top, right,
            // bottom).
            var headerTitleStyle = new Style(typeof(FixedTitleGroupHeader))
            {
                BasedOn = titleStyle,
                Setters =
                {
                    new Setter {Property = View.MarginProperty, Value = new Thickness(10,10,10,4) },
                    new Setter { Property = Title.FontSizeProperty, Value = Dimensions.GetFontSizeL3(fontSize) },
                }
            };

            // Uses the same margin as the group header, but takes the L1 size and sets
            // LabelPrimaryDark through Label.TextColorProperty on top of titleStyle.
            var jobNotificationsHeaderTitleStyle = new Style(typeof(FixedTitleJobNotificationsHeader))
            {
                BasedOn = titleStyle,
                Setters =
                {
                    new Setter {Property = View.MarginProperty, Value = new Thickness(10,10,10,4) },
                    new Setter { Property = Title.FontSizeProperty, Value = Dimensions.GetFontSizeL1(fontSize) },
                    new Setter { Property = Label.TextColorProperty, Value = colorSet.LabelPrimaryDark },
                }
            };

            // Implicit TextLabel style. It keeps everything from controlStyle except the text
            // color, which becomes LabelPrimaryDark.
            var textLabelStyle = new Style(typeof(TextLabel))
            {
                BasedOn = controlStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.LabelPrimaryDark }
                }
            };
            // Also targets TextLabel, but that type key is held by textLabelStyle. This style is
            // therefore registered under the literal key DataNotificationInfoLabelStyle and
            // applies only where that key is referenced. It centers the text and uses the L2 size.
            var boldMainTextLabelStyle = new Style(typeof(TextLabel))
            {
                BasedOn = controlStyle,
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = colorSet.MainLabelTextColor },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = Dimensions.GetFontSizeL2(fontSize) },
                }
            };
            // Implicit SemiBoldTitle style built directly on controlStyle, not on titleStyle, so
            // none of the Title setters reach it. It sets the L2 size, MainLabelTextColor and bold
            // itself.
            var boldTitleStyle = new Style(typeof(SemiBoldTitle))
            {
                BasedOn = controlStyle,
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = Dimensions.GetFontSizeL2(fontSize) },
                    new Setter { Property = Label.TextColorProperty, Value = colorSet.MainLabelTextColor },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            };
            // Start of a Title chain keyed by Class. It fixes the width to Dimensions.TitleWidth
            // and replaces TitleTextColor with MainLabelTextColor. Its VerticalOptions setter
            // repeats the value already inherited from controlStyle.
            var systemInTestCellTitleStyle = new Style(typeof(Title))
            {
                Class = StyleKeys.SystemInTestCellTitleTitleStyle,
                BasedOn = titleStyle,
                Setters =
                {
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter {Property = VisualElement.WidthRequestProperty, Value = Dimensions.TitleWidth },
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.MainLabelTextColor }

                }
            };
            // Adds only a top margin of 2 to systemInTestCellTitleStyle, so it still has the fixed
            // TitleWidth.
            var titleStyleWithMargins = new Style(typeof(Title))
            {
                BasedOn = systemInTestCellTitleStyle,
                Class = StyleKeys.FixedTitleControlBaseTitleStyle,
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0,2,0,0)}
                }
            };
            // Setting WidthRequest to -1 restores the framework default of no width request. This
            // undoes the TitleWidth set two levels up and lets StartAndExpand size the title.
            // Traced through the chain, the result is the L2 size, MainLabelTextColor, a margin of
            // 0,2,0,0 and no fixed width.
            var titleStyleWithButton = new Style(typeof(Title))
            {
                BasedOn = titleStyleWithMargins,
                Class = StyleKeys.FixedTitleWithButtonTitleStyle,
                Setters =
                {
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand},
                    new Setter {Property = VisualElement.WidthRequestProperty, Value = -1},
                }
            };
            // Has no BasedOn, so it carries only LabelPrimaryDark. It has none of the size, wrap
            // or layout setters of controlStyle.
            var titleLabelStyle = new Style(typeof(Label))
            {
                Class = StyleKeys.FixedTitleLabelControlStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.LabelPrimaryDark},
                }
            };
            // Registered under its own Class key. Its one setter repeats the color of
            // titleLabelStyle, so both styles resolve to the same values.
            var titleLabelWithButtonStyle = new Style(typeof(Label))
            {
                BasedOn = titleLabelStyle,
                Class = StyleKeys.FixedTitleWithLabelAndButtonControlStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.LabelPrimaryDark},
                }
            };
            // Targets Title but builds on the Label class style titleLabelStyle instead of
            // titleStyle. It takes LabelPrimaryDark and centers both the view and its text
            // vertically, and it gets no Title font size from this chain.
            var switchTitleStyle = new Style(typeof(Title))
            {
                BasedOn = titleLabelStyle,
                Class = StyleKeys.FixedTitleSwitchControlTitleStyle,
                Setters =
                {
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter {Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center}
                }
            };
            // Has no setters of its own. It gives ExtendedLabel exactly the controlStyle setters
            // through its type key, and it is the base of linkStyle.
            var extendedLabelStyle = new Style(typeof(ExtendedLabel))
            {
                BasedOn = controlStyle
            };
            // Underlines the text and colors it with colorSet.Link. These go on top of the
            // controlStyle values that pass through extendedLabelStyle.
            var linkStyle = new Style(typeof(LinkLabel))
            {
                BasedOn = extendedLabelStyle,
                Setters =
                {
                    new Setter {Property = ExtendedLabel.IsUnderlineProperty, Value = true},
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.Link}
                }
            };

            // Like extendedLabelStyle, it has only inherited setters and is registered under the
            // ClickableLabel type name.
            var clickableLabelStyle = new Style(typeof(ClickableLabel))
            {
                BasedOn = controlStyle
            };

            // Bold RedColor text over controlStyle. The same RedColor is also used by the caption
            // error, validation, login error and marker styles, so a theme's RedColor changes all
            // of them together.
            var importantLabelStyle = new Style(typeof(ImportantLabel))
            {
                BasedOn = controlStyle,
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold},
                    new Setter { Property = Label.TextColorProperty, Value = colorSet.RedColor },
                }
            };


            // Implicit CaptionLabel style. On top of controlStyle it sets the L3 size,
            // MainLabelTextColor, and Dimensions.CaptionLabelPadding applied as an outer margin
            // rather than padding.
            var captionLabelStyle = new Style(typeof(CaptionLabel))
            {
                BasedOn = controlStyle,
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = Dimensions.GetFontSizeL3(fontSize)},
                    new Setter {Property = View.MarginProperty, Value = Dimensions.CaptionLabelPadding},
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.MainLabelTextColor },
                }
            };

            // Has no BasedOn, so the style carries only Dimensions.DefaultMargin. None of the font
            // size, color or wrapping of controlStyle comes from it.
            var captionLabelWithButton = new Style(typeof(CaptionLabelWithButton))
            {
                Setters =
                {
                    new Setter { Property = View.MarginProperty, Value = Dimensions.DefaultMargin }
                }
            };

            // A second CaptionLabel style. Because captionLabelStyle already holds the type name,
            // this one is keyed by the literal CaptionErrorLabelStyle. It changes only the color
            // to RedColor and keeps the L3 size and the margin.
            var captionErrorLabelStyle = new Style(typeof(CaptionLabel))
            {
                BasedOn = captionLabelStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.RedColor}
                }
            };

            // Implicit ValidationMessageLabel style: controlStyle with RedColor text.
            var validationMessageLabelStyle = new Style(typeof(ValidationMessageLabel))
            {
                BasedOn = controlStyle,
                Setters = {
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.RedColor},
                }
            };

            // Root of a Label-typed group that is registered only under literal keys; this one is
            // registered as LoginPageLabelStyle. Pages reference these keys, not the variable
            // names. It centers the label in both directions and uses the G1 size.
            var helmetImageStyle = new Style(typeof(Label))
            {
                BasedOn = controlStyle,
                Setters =
                {
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter {Property = Label.FontSizeProperty, Value = Dimensions.GetFontSizeG1(fontSize)}
                }
            };

            // Registered as LoginPageUpdateLabelStyle. It is the centered G1 label, underlined and
            // in the Link color.
            var helmetLinkImageStyle = new Style(typeof(Label))
            {
                BasedOn = helmetImageStyle,
                Setters =
                {
                    new Setter {Property = ExtendedLabel.IsUnderlineProperty, Value = true},
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.Link},
                }
            };

            // Registered as LoginPageErrorLabelCenteredStyle. It keeps the centering of its base
            // and only turns the text RedColor.
            var helmetRedTextStyle = new Style(typeof(Label))
            {
                BasedOn = helmetImageStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.RedColor},
                }
            };

            // Registered as LoginPageErrorLabelStyle. It has the same red text as the centered
            // variant, but overrides the layout options to horizontal Start and vertical End, so
            // it is no longer centered.
            var helmetCheckLabelStyle = new Style(typeof(Label))
            {
                BasedOn = helmetImageStyle,
                Setters =
                {
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.End},
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.RedColor}
                }
            };

            // Registered as LoginPageVersionLabelStyle. It is the centered G1 label in
            // TitleTextColor.
            var helmetRemarksLabelTitleStyle = new Style(typeof(Label))
            {
                BasedOn = helmetImageStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.TitleTextColor},
                }
            };

            // Registered as PrimaryLightInfoLabel. It uses TitleTextColor, repeats the G1 size and
            // horizontal centering of its base, and moves the vertical option from Center to
            // Start.
            var helmetRemarksLabelValueStyle = new Style(typeof(Label))
            {
                BasedOn = helmetImageStyle,
                Setters =
                {
                    new Setter {Property = Label.TextColorProperty, Value = colorSet.TitleTextColor},
                    new Setter {Property = Label.FontSizeProperty, Value = Dimensions.GetFontSizeG1(fontSize)},
                    new Setter {Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter {Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start},
                }
            };

            // Registered as TcdHoursValueLabelStyle. Built directly on controlStyle, it adds bold
            // G1 text placed at the top center. Its margin is 10 above and -5 below.
            var helmetSiteAccessSectionStyle = new Style(typeof(Label))
            {
                BasedOn = controlStyle,
                Setters =
                {
                    new Setter {Property = Label.FontSizeProperty, Value = Dimensions.GetFontSizeG1(fontSize)},
                    new Setter {Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter {Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start},
                    new Setter {Property = Label.FontAttributesProperty, Value = FontAttributes.Bold},
                    new Setter {Property = Label.MarginProperty, Value = new Thickness(0,10,0,-5) }
                }
            };

            // Base of most fixed-title styles below: the caller's fixedTitleControlBaseStyle plus
            // the unscaled fontSize and LabelPrimaryDark for the title. It is not added to the
            // dictionary and reaches controls only through the styles built on it.
            var fixedTitleStyle = new Style(typeof(FixedTitle))
            {
                BasedOn = fixedTitleControlBaseStyle,
                Setters =
                {
                    new Setter {Property = FixedTitle.TitleFontSizeProperty, Value = fontSize},
                    new Setter {Property = FixedTitle.TitleColorProperty, Value = colorSet.LabelPrimaryDark},
                }
            };
            // Adds a bold title on top of fixedTitleStyle. It is also not registered itself; it is
            // the base of zoneCellTitle and systemInTestCellTitle.
            var fixedTitlePlainTextStyle = new Style(typeof(FixedTitle))
            {
                BasedOn = fixedTitleStyle,
                Setters =
                {
                    new Setter {Property = FixedTitle.TitleFontAttributesProperty, Value = FontAttributes.Bold}
                }
            };
            // TitleLabel style with no BasedOn. It sets layout values rather than text:
            // Dimensions.TitleLabelPadding as padding and Dimensions.StackSpacing as spacing.
            var titleLabelViewStyle = new Style(typeof(TitleLabel))
            {
                Setters =
                {
                    new Setter {Property = Layout.PaddingProperty, Value = Dimensions.TitleLabelPadding},
                    new Setter {Property = StackLayout.SpacingProperty, Value = Dimensions.StackSpacing},
                }
            };

            // FixedTitleImageButton gets fixedTitleStyle unchanged through its type key.
            var fixedTitleButton = new Style(typeof(FixedTitleImageButton))
            {
                BasedOn = fixedTitleStyle,
            };

            // This is the style registered under the FixedTitle type name. A plain FixedTitle
            // therefore gets only the caller's base style, and not the title size and color of
            // fixedTitleStyle, even though both target FixedTitle.
            var titleStyleWithBorders = new Style(typeof(FixedTitle))
            {
                BasedOn = fixedTitleControlBaseStyle,
            };

            // ZoneCellTitle inherits the bold title of fixedTitlePlainTextStyle and adds nothing.
            var zoneCellTitle = new Style(typeof(ZoneCellTitle))
            {
                BasedOn = fixedTitlePlainTextStyle,
            };

            // Styles whose only content is a BasedOn of fixedTitleControlBaseStyle give their
            // control type exactly the caller's base style. This one is also the base of
            // fixedTitleLabelTransparent.
            var fixedTitleLabelStyle = new Style(typeof(FixedTitleLabel))
            {
                BasedOn = fixedTitleControlBaseStyle,
            };

            var fixedTitleImportantLabelStyle = new Style(typeof(FixedTitleImportantLabel))
            {
                BasedOn = fixedTitleControlBaseStyle,
            };

            var fixedTitleLabelWithCheckbox = new Style(typeof(FixedTitleWithLabelAndCheckbox))
            {
                BasedOn = fixedTitleControlBaseStyle,
            };

            // Over the caller's base style, it turns off the underline, makes the background
            // transparent and sets the row spacing from Dimensions.GridRowSpacing.
            var fixedTitleLabelTransparent = new Style(typeof(FixedTitleLabelTransparent))
            {
                BasedOn = fixedTitleLabelStyle,
                Setters =
                {
                    new Setter {Property = Grid.RowSpacingProperty, Value = Dimensions.GridRowSpacing},
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter { Property = FixedTitle.IsUnderlinedProperty, Value = false},
                }
            };

            // Overrides both title values of fixedTitleStyle. The size becomes
            // Dimensions.TitleFontSize, which is not derived from the fontSize argument here, so
            // this title does not follow that argument. The color becomes MainLabelTextColor.
            var fixedTitleSwitchControl = new Style(typeof(FixedTitleSwitchControl))
            {
                BasedOn = fixedTitleStyle,
                Setters =
                {
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = FixedTitle.TitleFontSizeProperty, Value = Dimensions.TitleFontSize},
                    new Setter { Property = FixedTitle.TitleColorProperty, Value = colorSet.MainLabelTextColor},
                }
            };

            // Keeps the fontSize from fixedTitleStyle, changes the title color to
            // MainLabelTextColor and fills the background with LabelBackgroundColor.
            var fixedTitleYesNoSwitchControlStyle = new Style(typeof(FixedTitleYesNoSwitchControl))
            {
                BasedOn = fixedTitleStyle,
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.LabelBackgroundColor },
                    new Setter {Property = FixedTitle.TitleColorProperty, Value = colorSet.MainLabelTextColor},
                }
            };

            // Different from the Title class style systemInTestCellTitleStyle above. This one
            // targets the SystemInTestCellTitle type and uses the bold fixed-title variant.
            var systemInTestCellTitle = new Style(typeof(SystemInTestCellTitle))
            {
                BasedOn = fixedTitlePlainTextStyle,
            };

            // FixedTitleBindablePicker gets the caller's base style, with the tap-to-select text
            // from Resources.Texts as its placeholder.
            var zonePicker = new Style(typeof(FixedTitleBindablePicker))
            {
                BasedOn = fixedTitleControlBaseStyle,
                Setters =
                {
                    new Setter {Property = FixedTitleBindablePicker.PlaceholderProperty, Value = Resources.Texts.FixedTitleBindablePickerTapToSelect}
                }
            };


            // Implicit FixedTitleWithButton style, carrying the title size and color of
            // fixedTitleStyle. The other styles for this type use a literal key or Class keys,
            // because this one holds the type key.
            var fixedTitleWithButton = new Style(typeof(FixedTitleWithButton))
            {
                BasedOn = fixedTitleStyle,
            };
            // Same target type, but without the title values of fixedTitleStyle. It is registered
            // as JobPartItemNoAndDescrPlaceholderStyle, so it applies only where that key is used.
            var fixedTitleControlWithButtonBase = new Style(typeof(FixedTitleWithButton))
            {
                BasedOn = fixedTitleControlBaseStyle
            };

            // Adds the themed add image and a RedColor left line, 3 wide on iOS and 5 on other
            // platforms. The title is red at fontSize. The padding copies
            // Dimensions.TitleLabelPadding but sets the left side to zero: a padding of 8,4,8,4
            // becomes 0,4,8,4.
            var fixedTitleButtonWithIconForm = new Style(typeof(FixedTitleButtonRequired))
            {
                BasedOn = fixedTitleWithButton,
                Setters =
                {
                   new Setter { Property = FixedTitleControlWithButtonBase<Button>.ImageProperty, Value = "ic_add".ThemizeImage()},
                   new Setter { Property = FixedTitleButtonRequired.LeftLineWidthProperty, Value = Device.RuntimePlatform == Device.iOS ? 3 : 5},
                   new Setter { Property = FixedTitleButtonRequired.LeftLineColorProperty, Value = colorSet.RedColor},
                   new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0, Dimensions.TitleLabelPadding.Top, Dimensions.TitleLabelPadding.Right, Dimensions.TitleLabelPadding.Bottom)},
                   new Setter { Property = FixedTitle.TitleFontSizeProperty, Value = fontSize},
                   new Setter { Property = FixedTitle.TitleColorProperty, Value = colorSet.RedColor}
                }
            };

            // Keeps everything from fixedTitleButtonWithIconForm, including the red line and red
            // title, and only swaps the image for the themed ChevronDown.
            var fixedTitleButtonWithIconFormRequired = new Style(typeof(FixedTitleButtonRequiredTitle))
            {
                BasedOn = fixedTitleButtonWithIconForm,
                Setters =
                {
                   new Setter { Property = FixedTitleControlWithButtonBase<Button>.ImageProperty, Value = ImageKeys.ChevronDown.ThemizeImage()}
                }
            };

            // Base of the label-with-button family. siteJob, the phone variant and the
            // disablable-text variant all build on it, so setters added here reach all of them.
            var fixedTitleLabelWithButton = new Style(typeof(FixedTitleWithLabelAndButton))
            {
                BasedOn = fixedTitleControlBaseStyle,
            };


            var fixedTitleLabelWithButtonDisablableText = new Style(typeof(FixedTitleWithLabelAndButtonWithDisablableText))
            {
                BasedOn = fixedTitleLabelWithButton,
            };

            // These three styles pass the caller's base style unchanged to their controls. Their
            // dictionary keys come from the target types, not from the variable names, which
            // differ from those types.
            var fixedTitleCounterControlWithLeftSideSubText = new Style(typeof(FixedTitleWithBoldRedCounterControl))
            {
                BasedOn = fixedTitleControlBaseStyle
            };

            var fixedTitleImportantLabelWithButton = new Style(typeof(FixedTitleWithImportantLabelAndButton))
            {
                BasedOn = fixedTitleControlBaseStyle
            };

            var fixedTitleCounterControlWithSwitch = new Style(typeof(FixedTitleWithLabelImportantCounterAndButton))
            {
                BasedOn = fixedTitleControlBaseStyle,
            };


            // Built on fixedTitleLabelWithButton. The title has no fixed width and no underline,
            // the background is MainSecondaryColor, the title is LabelPrimaryDark and the image is
            // the themed ChevronRight. Thickness(10,0) gives 10 on the left and right and 0 on the
            // top and bottom.
            var siteJob = new Style(typeof(Cells.SiteJobCellView))
            {
                BasedOn = fixedTitleLabelWithButton,
                Setters =
                {
                   new Setter { Property = FixedTitle.IsFixedTitleWidthProperty, Value = false},
                   new Setter { Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor},
                   new Setter { Property = Layout.PaddingProperty, Value =  new Thickness(10,0)},
                   new Setter { Property = FixedTitle.IsUnderlinedProperty, Value = false},
                   new Setter { Property = FixedTitle.TitleColorProperty, Value = colorSet.LabelPrimaryDark},
                   new Setter { Property = FixedTitleControlWithButtonBase<Label>.ImageProperty, Value = ImageKeys.ChevronRight.ThemizeImage()}
                }
            };

            // Same base as siteJob, but it only replaces the image with the themed Phone icon.
            var fixedTitleLabelWithPhoneStyle = new Style(typeof(FixedTitleWithLabelAndPhone))
            {
                BasedOn = fixedTitleLabelWithButton,
                Setters =
                {
                   new Setter { Property = FixedTitleControlWithButtonBase<Label>.ImageProperty, Value = ImageKeys.Phone.ThemizeImage()}
                }
            };

            // FixedTitleEntry gets the tap-to-enter text from Resources.Texts as its placeholder.
            // It is also the base of the disablable-text variant.
            var fixedTitleControlEntry = new Style(typeof(FixedTitleEntry))
            {
                BasedOn = fixedTitleControlBaseStyle,
                Setters =
                {
                   new Setter { Property = FixedTitleEntry.PlaceholderProperty, Value = Resources.Texts.FixedTitleEditorTapToEnter}
                }
            };
            // Keeps the placeholder and adds DisabledTextColor for the disabled state.
            var fixedTitleControlEntryWithDisablableText = new Style(typeof(FixedTitleEntryWithDisablableText))
            {
                BasedOn = fixedTitleControlEntry,
                Setters =
                {
                   new Setter { Property = FixedTitleEntryWithDisablableText.DisabledTextColorProperty, Value = colorSet.DisabledTextColor}
                }
            };

            var fixedTitleControlEntryButton = new Style(typeof(FixedTitleEntryButton))
            {
                BasedOn = fixedTitleControlBaseStyle,
            };

            // Checked and unchecked items swap colors. An unchecked item shows BlueLight text on a
            // transparent background; a checked item shows MainSecondaryColor text on a BlueLight
            // background.
            var fixedTitleControlRadioGroup = new Style(typeof(FixedTitleRadioGroup))
            {
                BasedOn = fixedTitleControlBaseStyle,
                Setters =
                {
                   new Setter { Property = FixedTitleRadioGroup.CheckedBackgroundColorProperty, Value = colorSet.BlueLight},
                   new Setter { Property = FixedTitleRadioGroup.ItemBackgroundColorProperty, Value = Color.Transparent},
                   new Setter { Property = FixedTitleRadioGroup.TextColorProperty, Value = colorSet.BlueLight},
                   new Setter { Property = FixedTitleRadioGroup.CheckedTextColorProperty, Value = colorSet.MainSecondaryColor}

                }
            };

            // A FixedTitleWithButton style keyed by the LayoutHeaderStyle class, because the type
            // key belongs to fixedTitleWithButton. It sets a LightTextColor title, no underline
            // and a LabelBackgroundColor background.
            var tabBarHeaderStyle = new Style(typeof(FixedTitleWithButton))
            {
                BasedOn = fixedTitleControlBaseStyle,
                Class = StyleKeys.LayoutHeaderStyle,
                Setters =
                {
                    new Setter { Property = FixedTitle.TitleColorProperty, Value = colorSet.LightTextColor },
                    new Setter { Property = FixedTitle.IsUnderlinedProperty, Value = false},
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = colorSet.LabelBackgroundColor },
                }
            };

            // Builds on the header style, adds the themed Actions image and replaces the
            // background with LabelMainColor. The title color and the underline setting come from
            // the header.
            var tabAreaStyle = new Style(typeof(FixedTitleWithButton))
            {
                BasedOn = tabBarHeaderStyle,
                Class = StyleKeys.AreaLayoutTitleStyle,
                Setters =
                {
                    new Setter { Property = FixedTitleControlWithButtonBase<Button>.ImageProperty, Value = ImageKeys.Actions.ThemizeImage()},
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = colorSet.LabelMainColor }
                }
            };

            // Has no BasedOn and carries only bold GreenTextColor text. It is registered as
            // DarkValidStyle.
            var checkingForUpdateStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = colorSet.GreenTextColor },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            };

            // The Class and the dictionary key are both the literal MarkerLabelStyle, written in
            // two places, so renaming one does not rename the other. The setters use Frame
            // properties to make a rounded, shadowless RedColor badge with white text at the end
            // of its row.
            var markerLabelStyle = new Style(typeof(MarkerLabel))
            {
                Class = "MarkerLabelStyle",
                Setters =
                {
                    new Setter { Property= Layout.PaddingProperty, Value = new Thickness(5,3)},
                    new Setter { Property= Frame.CornerRadiusProperty, Value = 2},
                    new Setter { Property= Frame.HasShadowProperty, Value = false},
                    new Setter { Property= Frame.BackgroundColorProperty, Value = colorSet.RedColor},
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand},
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter { Property = MarkerLabel.TextColorProperty, Value = Color.White},

                }
            };

            // Keys follow three schemes. TargetType.FullName makes a style implicit for that exact
            // type; Class strings and literal names make it explicit. ResourceDictionary.Add
            // throws on a key that is already present, so a second style for a type that already
            // has its type key needs a Class or literal key. The order of the Add calls does not
            // change lookups.
            var resourcesDictionary = new ResourceDictionary();
            resourcesDictionary.Add(
                        controlStyle.TargetType.FullName, controlStyle);

            resourcesDictionary.Add(
                        titleStyle.TargetType.FullName, titleStyle);

            resourcesDictionary.Add(
                        textLabelStyle.TargetType.FullName, textLabelStyle);

            resourcesDictionary.Add(
                        boldTitleStyle.TargetType.FullName, boldTitleStyle);

            resourcesDictionary.Add(
                        extendedLabelStyle.TargetType.FullName, extendedLabelStyle);

            resourcesDictionary.Add(
                        linkStyle.TargetType.FullName, linkStyle);

            resourcesDictionary.Add(
                        clickableLabelStyle.TargetType.FullName, clickableLabelStyle);

            resourcesDictionary.Add(
                        captionLabelStyle.TargetType.FullName, captionLabelStyle);

            resourcesDictionary.Add(
                        captionLabelWithButton.TargetType.FullName, captionLabelWithButton);

            resourcesDictionary.Add(
                        importantLabelStyle.TargetType.FullName, importantLabelStyle);

            resourcesDictionary.Add("CaptionErrorLabelStyle",
                        captionErrorLabelStyle);

            resourcesDictionary.Add("MarkerLabelStyle",
                        markerLabelStyle);

            resourcesDictionary.Add(
                        validationMessageLabelStyle.TargetType.FullName, validationMessageLabelStyle);

            resourcesDictionary.Add(
                        titleLabelViewStyle.TargetType.FullName, titleLabelViewStyle);

            resourcesDictionary.Add(
                        titleStyleWithBorders.TargetType.FullName, titleStyleWithBorders);

            resourcesDictionary.Add(
                        zoneCellTitle.TargetType.FullName, zoneCellTitle);

            resourcesDictionary.Add(
                        fixedTitleLabelStyle.TargetType.FullName, fixedTitleLabelStyle);

            resourcesDictionary.Add(
                        fixedTitleLabelWithCheckbox.TargetType.FullName, fixedTitleLabelWithCheckbox);

            resourcesDictionary.Add(
                        fixedTitleLabelTransparent.TargetType.FullName, fixedTitleLabelTransparent);

            resourcesDictionary.Add(
                        systemInTestCellTitle.TargetType.FullName, systemInTestCellTitle);

            // Keyed by the Class string from StyleKeys, so these Label and Title styles are found
            // by that name and are not applied implicitly.
            resourcesDictionary.Add(
                        titleLabelStyle.Class, titleLabelStyle);

            resourcesDictionary.Add(
                        titleLabelWithButtonStyle.Class, titleLabelWithButtonStyle);

            resourcesDictionary.Add(
                        titleStyleWithMargins.Class, titleStyleWithMargins);

            resourcesDictionary.Add(
                        titleStyleWithButton.Class, titleStyleWithButton);

            resourcesDictionary.Add(
                        fixedTitleSwitchControl.TargetType.FullName, fixedTitleSwitchControl);

            resourcesDictionary.Add(
                        switchTitleStyle.Class, switchTitleStyle);

            resourcesDictionary.Add(
                        fixedTitleYesNoSwitchControlStyle.TargetType.FullName, fixedTitleYesNoSwitchControlStyle);

            resourcesDictionary.Add(
                        zonePicker.TargetType.FullName, zonePicker);

            resourcesDictionary.Add(
                        fixedTitleWithButton.TargetType.FullName, fixedTitleWithButton);

            resourcesDictionary.Add(
                        headerTitleStyle.TargetType.FullName, headerTitleStyle);

            resourcesDictionary.Add(
                        jobNotificationsHeaderTitleStyle.TargetType.FullName, jobNotificationsHeaderTitleStyle);

            resourcesDictionary.Add("JobPartItemNoAndDescrPlaceholderStyle",
                        fixedTitleControlWithButtonBase);

            resourcesDictionary.Add(
                        fixedTitleButtonWithIconForm.TargetType.FullName, fixedTitleButtonWithIconForm);

            resourcesDictionary.Add(
                        fixedTitleButtonWithIconFormRequired.TargetType.FullName, fixedTitleButtonWithIconFormRequired);

            resourcesDictionary.Add(
                        fixedTitleCounterControlWithLeftSideSubText.TargetType.FullName, fixedTitleCounterControlWithLeftSideSubText);

            resourcesDictionary.Add(
                        fixedTitleLabelWithButton.TargetType.FullName, fixedTitleLabelWithButton);

            resourcesDictionary.Add(
                        fixedTitleLabelWithButtonDisablableText.TargetType.FullName, fixedTitleLabelWithButtonDisablableText);

            resourcesDictionary.Add(
                        fixedTitleImportantLabelWithButton.TargetType.FullName, fixedTitleImportantLabelWithButton);

            resourcesDictionary.Add(
                        fixedTitleCounterControlWithSwitch.TargetType.FullName, fixedTitleCounterControlWithSwitch);

            resourcesDictionary.Add(
                        fixedTitleImportantLabelStyle.TargetType.FullName, fixedTitleImportantLabelStyle);

            resourcesDictionary.Add(
                        siteJob.TargetType.FullName, siteJob);

            resourcesDictionary.Add(
                        fixedTitleLabelWithPhoneStyle.TargetType.FullName, fixedTitleLabelWithPhoneStyle);

            resourcesDictionary.Add(
                        fixedTitleControlEntry.TargetType.FullName, fixedTitleControlEntry);

            resourcesDictionary.Add(
                        fixedTitleControlEntryWithDisablableText.TargetType.FullName, fixedTitleControlEntryWithDisablableText);

            resourcesDictionary.Add(
                        fixedTitleControlRadioGroup.TargetType.FullName, fixedTitleControlRadioGroup);

            resourcesDictionary.Add(
                        fixedTitleControlEntryButton.TargetType.FullName, fixedTitleControlEntryButton);

            resourcesDictionary.Add(
                        fixedTitleButton.TargetType.FullName, fixedTitleButton);

            resourcesDictionary.Add(
                        tabBarHeaderStyle.Class, tabBarHeaderStyle);

            resourcesDictionary.Add(
                        tabAreaStyle.Class, tabAreaStyle);

            resourcesDictionary.Add(
                        systemInTestCellTitleStyle.Class, systemInTestCellTitleStyle);

            // From here on the keys are literals. They name where each style is used, not the
            // variable it came from.
            resourcesDictionary.Add(
                        "TcdHoursValueLabelStyle", helmetSiteAccessSectionStyle);

            resourcesDictionary.Add(
                       "PrimaryLightInfoLabel", helmetRemarksLabelValueStyle);

            resourcesDictionary.Add(
                       "LoginPageLabelStyle", helmetImageStyle);

            resourcesDictionary.Add(
                       "LoginPageVersionLabelStyle", helmetRemarksLabelTitleStyle);

            resourcesDictionary.Add(
                        "LoginPageErrorLabelStyle", helmetCheckLabelStyle);

            resourcesDictionary.Add(
                        "LoginPageErrorLabelCenteredStyle", helmetRedTextStyle);

            resourcesDictionary.Add(
                        "LoginPageUpdateLabelStyle", helmetLinkImageStyle);

            resourcesDictionary.Add(
                        "DataNotificationInfoLabelStyle", boldMainTextLabelStyle);

            resourcesDictionary.Add(
                        "DarkValidStyle", checkingForUpdateStyle);


            // Every setter value was read from colorSet and fontSize during this call. To apply
            // another theme or size, call the method again and use the new dictionary.
            return resourcesDictionary;
        }
    }
}
