/*
 * Builds one Xamarin.Forms ResourceDictionary holding the app's control styles, named thickness
 * values, two boolean constants, converters and colors, with every color drawn from a single
 * IColorSet. GetResourcesForTheme is the entry point. It runs InitializeStyles on its first call
 * and caches the result in _localThemeResources, so later calls skip the build. InitializeStyles
 * creates Style objects for buttons, lists, layouts, separators, search bars, check boxes and
 * other controls, and chains many of them through BasedOn so that a derived style only overrides a
 * few setters. It then adds them all to one dictionary, where unkeyed styles become implicit or
 * class styles and keyed entries are looked up by name. Label styles, editable-control styles,
 * converters and color resources come from four helper objects created in the constructor.
 */
using IntelliAbb.Xamarin.Controls;
using TelnoTor.Mobile.MelleMex.Cells;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles.Base;
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;
using TelnoTor.Mobile.MelleMex.Styles.Controls;
using TelnoTor.Mobile.MelleMex.Views;
using Xamarin.Forms;
using RadioButton = TelnoTor.Mobile.MelleMex.Controls.RadioButton;

namespace TelnoTor.Mobile.MelleMex.Styles.Themes
{
    /// <summary>
    /// Holds the helper objects and the cached dictionary. Each instance builds its dictionary at
    /// most once, from the color set passed on the first GetResourcesForTheme call.
    /// </summary>
    class AppResourceBuilder
    {
        /// <summary>
        /// Helper whose CreateControlsStyles output is added to the final dictionary. It gets the
        /// default font size, the FixedTitle style and the color set.
        /// </summary>
        private readonly IMultiThemeControlStyle _labelStyle;
        /// <summary>
        /// Second helper with the same CreateControlsStyles contract as _labelStyle, added to the
        /// dictionary just before it.
        /// </summary>
        private readonly IMultiThemeControlStyle _editableControlStyle;

        /// <summary>
        /// Turns the color set into color resources. Its result is the last item added to the
        /// dictionary, so it is built with the same set as the styles.
        /// </summary>
        private readonly IColorResourceRegistrator _colorResources;

        /// <summary>
        /// Supplies the converter resources. Its result is added without a color set, so converters
        /// do not vary with the theme.
        /// </summary>
        private readonly IConverterResourceRegistrator _convertorResources;

        /// <summary>
        /// Null until the first GetResourcesForTheme call. After that it holds the built
        /// dictionary, and that dictionary is returned on every later call.
        /// </summary>
        private ResourceDictionary _localThemeResources;

        /// <summary>
        /// Only creates the four helpers. No styles are built here, so constructing the builder
        /// does nothing costly until GetResourcesForTheme is called.
        /// </summary>
        public AppResourceBuilder()
        {
            _colorResources = new ColorResourceRegistrator();
            _convertorResources = new ConverterResourceRegistrator();
            _labelStyle = new MultiThemeLabelStyle();
            _editableControlStyle = new MultiThemeEditableControlStyle();
        }

        /// <summary>
        /// Returns the dictionary for the app theme, building it from the given set on the first
        /// call only.
        /// </summary>
        internal ResourceDictionary GetResourcesForTheme(IColorSet set)
        {
            // The null-coalescing assignment makes the build lazy and one-shot. Once the field is
            // set, later calls return it and do not read their set argument, so passing a
            // different color set later gives back the first theme's dictionary.
            return _localThemeResources ?? (_localThemeResources = InitializeStyles(set));
        }

        /// <summary>
        /// Creates every style as a local first and adds them to a new dictionary at the end. The
        /// order of construction matters because a style can only be named in BasedOn after it
        /// exists. The Device.RuntimePlatform checks are evaluated once, at build time.
        /// </summary>
        private ResourceDictionary InitializeStyles(IColorSet colorSet)
        {
            // Root button style. It is added without a key, so it applies implicitly to Button
            // elements of exactly that type; implicit styles do not reach subclasses unless
            // ApplyToDerivedTypes is set. A transparent background, no border and BlueLight text
            // make plain buttons look like text links. Thickness(15, 5) gives 15 left and right
            // and 5 top and bottom.
            var baseButtonStyle = new Style(typeof (Button))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = Color.Transparent
                    },
                    new Setter
                    {
                        Property = Button.TextColorProperty,
                        Value = colorSet.BlueLight
                    },
                    new Setter
                    {
                        Property = Button.BorderWidthProperty,
                        Value = 0
                    },
                    new Setter
                    {
                        Property = View.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                    new Setter
                    {
                        Property = View.VerticalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = Dimensions.FontSizeL2
                    },
                    new Setter
                    {
                        Property = View.MarginProperty,
                        Value = 0
                    },
                    new Setter
                    {
                        Property = Button.PaddingProperty,
                        Value = new Thickness(15, 5)
                    }
                }
            };

            // Has no setters of its own. It exists so ExtendedButton, a separate type that the
            // implicit Button style does not reach, still inherits every Button setter through
            // BasedOn.
            var extendedButtonStyle = new Style(typeof (ExtendedButton))
            {
                BasedOn = baseButtonStyle
            };

            // Added as the implicit LinkButton style. It is also the non-iOS base for
            // baseSmallButtonStyle, so editing it changes that style on those platforms.
            var borderButtonStyle = new Style(typeof(LinkButton))
            {
                BasedOn = extendedButtonStyle
            };

            // Targets LinkButton too, but it is never added to the dictionary, so it applies to
            // nothing directly. It only serves as a base. Its setters override the inherited ones:
            // border width 1.5 replaces 0, and padding (7, 5) replaces (15, 5).
            var primaryButtonStyle = new Style(typeof(LinkButton))
            {
                BasedOn = borderButtonStyle,
                Setters =
                {
                    new Setter {Property = Button.BorderWidthProperty, Value = 1.5},
                    new Setter {Property = Button.CornerRadiusProperty, Value = 5},
                    new Setter {Property = Button.BorderColorProperty, Value = colorSet.BlueLight},
                    new Setter {Property = Button.PaddingProperty, Value = new Thickness(7, 5)}
                }
            };

            // The base style is picked per platform. On iOS the chain runs through
            // primaryButtonStyle, giving border 1.5, corner radius 5, padding (7, 5) and
            // FontSizeL1. Elsewhere it runs through borderButtonStyle, giving no border, padding
            // (15, 5) and FontSizeL2. Both platforms get a margin of 21 top and bottom. BasedOn is
            // checked when it is assigned, so PrimaryButton must derive from LinkButton.
            var baseSmallButtonStyle = new Style(typeof(PrimaryButton))
            {
                BasedOn = Device.RuntimePlatform == Device.iOS
                    ? primaryButtonStyle
                    : borderButtonStyle,
                Setters =
                {
                    new Setter { Property = Button.FontSizeProperty,
                                Value = Device.RuntimePlatform == Device.iOS
                                ? Dimensions.FontSizeL1
                                : Dimensions.FontSizeL2
                    },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 21) }
                },
            };

            // Implicit BorderButton style. It always builds on primaryButtonStyle, so unlike
            // baseSmallButtonStyle it keeps the 1.5 border and radius 5 on every platform. Only
            // the font size depends on the platform.
            var bigLinkButtonStyle = new Style(typeof(BorderButton))
            {
                BasedOn = primaryButtonStyle,
                Setters =
                {
                    new Setter { Property = Button.FontSizeProperty,
                                Value = Device.RuntimePlatform == Device.iOS
                                ? Dimensions.FontSizeL1
                                : Dimensions.FontSizeL2
                    },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0, 21) }
                }
            };

            // Has no BasedOn, so it inherits nothing from the button chain, and properties it does
            // not set keep the control defaults. It is stored under "switchButtonStyle" and
            // applies only where that key is referenced.
            var checkMarkButtonStyle = new Style(typeof(ExtendedButton))
            {
                Setters =
                {
                    new Setter {Property = Button.FontSizeProperty, Value = Dimensions.FontSizeL2},
                    new Setter {Property = Button.PaddingProperty, Value = new Thickness(5, 3)},
                    new Setter {Property = View.MarginProperty, Value = new Thickness(0, 6)},
                    new Setter {Property = Button.CornerRadiusProperty, Value = 10}
                }
            };

            // Stored under "FixedButtonStyle". It zeroes border, radius, margin and padding and
            // fixes the height from Dimensions.IconButtonSize. As a keyed style it replaces the
            // implicit ExtendedButton style on elements that reference it rather than adding to
            // it.
            var iconButtonStyle = new Style(typeof(ExtendedButton))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = Dimensions.IconButtonSize.Height },
                    new Setter { Property = Button.TextColorProperty, Value = colorSet.BlueLight },
                    new Setter { Property = Button.BorderWidthProperty, Value = 0 },
                    new Setter { Property = Button.BorderColorProperty, Value = Color.Transparent },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 0 },
                    new Setter { Property = Button.FontSizeProperty, Value = Dimensions.FontSizeL2 },
                    new Setter { Property = View.MarginProperty, Value = 0 },
                    new Setter { Property = Button.PaddingProperty, Value = 0 }
                }
            };

            // Keyed as "LoginButtonStyle". It stretches the button across the row and sets
            // MainSecondaryColor text. The background color is not set here.
            var loginButton = new Style(typeof(LoginButton))
            {
                Setters =
                {
                    new Setter { Property = Button.CornerRadiusProperty, Value = 5 },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Button.BorderColorProperty,  Value = Color.Transparent },
                    new Setter { Property = Button.TextColorProperty,  Value = colorSet.MainSecondaryColor},
                    new Setter { Property = Button.BorderWidthProperty,  Value = 0 },
                }
            };

            // Never added on its own. It is passed to both CreateControlsStyles calls and is the
            // base for titleWithCheckMarkButtonStyle, so its title font size and colors reach all
            // of those styles.
            var titleFontSizeStyle = new Style(typeof(FixedTitle))
            {
                Setters =
                {
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Grid.ColumnSpacingProperty, Value = Dimensions.StackSpacing },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor },
                    new Setter { Property = Layout.PaddingProperty, Value = Dimensions.TitleLabelPadding},
                    new Setter { Property = FixedTitle.TitleFontSizeProperty, Value = Dimensions.TitleFontSize },
                    new Setter { Property = FixedTitle.TitleColorProperty, Value = colorSet.MainLabelTextColor }
                }
            };

            // Gives FixedTitleWithCheckMarkAndButton the same setters as FixedTitle, because the
            // implicit FixedTitle style would not reach that type by itself.
            var titleWithCheckMarkButtonStyle = new Style(typeof(FixedTitleWithCheckMarkAndButton))
            {
                BasedOn = titleFontSizeStyle,
            };

            // Implicit style for every plain Grid. It zeroes row and column spacing, padding and
            // margin, so any Grid that needs spacing must set it explicitly or use a keyed style.
            var jobListGridStyle = new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter { Property = Grid.RowSpacingProperty, Value = 0 },
                    new Setter { Property = Grid.ColumnSpacingProperty, Value = 0 },
                    new Setter { Property = Layout.PaddingProperty, Value = 0 },
                    new Setter { Property = View.MarginProperty, Value = 0 }
                }
            };

            // Implicit ListView style: no separators, rows sized by their content, and the page
            // background color.
            var baseListViewStyle = new Style(typeof(ListView))
            {
                Setters =
                {
                    new Setter {Property = ListView.SeparatorVisibilityProperty, Value = SeparatorVisibility.None},
                    new Setter {Property = ListView.HasUnevenRowsProperty, Value = true},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainPageBackgroundColor}
                }
            };

            // Overrides only the background color, so non-selectable lists keep the other list
            // setters but use NonSelectableListViewBgColor.
            var nonselectableListStyle = new Style(typeof(NonSelectableListView))
            {
                BasedOn = baseListViewStyle,
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.NonSelectableListViewBgColor}
                }
            };

            // Like the extended, bunched and grouped list styles below, this adds no setters. Each
            // custom list type needs its own implicit entry to pick up the base ListView setters.
            var autosizeableListStyle = new Style(typeof(AutoSizeableListView))
            {
                BasedOn = baseListViewStyle,
            };

            var extendedtListStyle = new Style(typeof(ExtendedListView))
            {
                BasedOn = baseListViewStyle,
            };

            var bunchedListViewStyle = new Style(typeof(BunchedListView))
            {
                BasedOn = baseListViewStyle,
            };

            var bunchedGroupedListViewStyle = new Style(typeof(BunchedGroupedListView))
            {
                BasedOn = baseListViewStyle
            };

            // Has no BasedOn, so CollectionView gets only this background and none of the ListView
            // settings.
            var collectionListViewStyle = new Style(typeof(CollectionView))
            {
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.NonSelectableListViewBgColor}
                }
            };

            // Hides both scroll bars and paints the page background on every plain ScrollView.
            var baseScrollViewStyle = new Style(typeof(ScrollView))
            {
                Setters =
                {
                    new Setter {Property = ScrollView.HorizontalScrollBarVisibilityProperty, Value = ScrollBarVisibility.Never},
                    new Setter {Property = ScrollView.VerticalScrollBarVisibilityProperty, Value = ScrollBarVisibility.Never},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainPageBackgroundColor}
                }
            };

            // Implicit style for every plain StackLayout, with spacing, padding and margin at 0.
            // Unkeyed, classless styles are stored under their target type's name, and
            // ResourceDictionary.Add throws on a duplicate key. That is why the other StackLayout
            // styles here are keyed or carry a Class.
            var baseStackLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter {Property = StackLayout.SpacingProperty, Value = 0},
                    new Setter {Property = Layout.PaddingProperty, Value = 0},
                    new Setter {Property = View.MarginProperty, Value = 0}
                }
            };

            // Setting Class registers this as a style class rather than an implicit style. It
            // reaches only StackLayouts that list "HorizontalStackLayoutStyle" in StyleClass,
            // making them horizontal and full width.
            var horizStyle = new Style(typeof(StackLayout))
            {
                Class = "HorizontalStackLayoutStyle",
                Setters =
                {
                    new Setter{Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal},
                    new Setter{Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand},
                    new Setter{Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor}
                }
            };

            // Adds only the MainSecondaryColor background on top of the zero spacing, padding and
            // margin from baseStackLayoutStyle.
            var jobCellStackLayoutStyle = new Style(typeof(JobCellStackLayout))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor }
                }
            };

            // Thickness(0, DefaultMargin) puts DefaultMargin above and below the group and nothing
            // at its sides.
            var controlsGroupContainerStyle = new Style(typeof(ControlsGroupContainer))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter {Property = View.MarginProperty, Value = new Thickness(0, Dimensions.DefaultMargin)},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor }
                }
            };

            // Both values double the margin. With a DefaultMargin of 5, children get 10 spacing,
            // and the container gets a 10 top margin with 0 on the other sides. This replaces the
            // top-and-bottom margin it would inherit.
            var controlsGroupContainerDoubleMarginStyle = new Style(typeof(ControlsGroupContainerDoubleMargin))
            {
                BasedOn = controlsGroupContainerStyle,
                Setters =
                {
                    new Setter {Property = StackLayout.SpacingProperty, Value = Dimensions.DefaultMargin*2},
                    new Setter {Property = View.MarginProperty, Value = new Thickness(0, Dimensions.DefaultMargin*2, 0, 0)}
                }
            };

            // Root of a three-level chain: the collapsible and untitled layouts and
            // SystemInTestCellLayout below all inherit this background with no setters of their
            // own.
            var areaLayoutStyle = new Style(typeof(AreaLayout))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor }
                }
            };

            // Empty override so that AreaCollapsibleLayout, a distinct type, is reached by the
            // area styling.
            var areaCollapsibleLayoutStyle = new Style(typeof(AreaCollapsibleLayout))
            {
                BasedOn = areaLayoutStyle,

            };

            var areaCollapsibleUntitledLayoutStyle = new Style(typeof(AreaCollapsibleUntitledLayout))
            {
                BasedOn = areaCollapsibleLayoutStyle,

            };

            // Targets SystemInTestCellLayout and sits at the end of the area chain. It ends up
            // with the zeroed stack settings and the MainSecondaryColor background.
            var helpInstallationUntitledLayoutStyle = new Style(typeof(SystemInTestCellLayout))
            {
                BasedOn = areaCollapsibleUntitledLayoutStyle,
            };

            // Only differs from the base stack style by using SecondaryBackgroundColor.
            var titleFontSizeLayoutStyle = new Style(typeof(TitleHeader))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.SecondaryBackgroundColor }
                }
            };

            // Thickness(10, 0, 10, 10) gives 10 on left, right and bottom and no top padding.
            // Spacing is 3 between the comment's parts.
            var commentCellStyle = new Style(typeof(JobCommentCellView))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor},
                    new Setter {Property = StackLayout.SpacingProperty, Value = 3},
                    new Setter {Property = Layout.PaddingProperty, Value = new Thickness(10, 0, 10, 10)}
                }
            };

            // Same setters as commentCellStyle but a separate object. The two comment views can be
            // restyled independently, and any change must be made to both to keep them matching.
            var importantCellStyle = new Style(typeof(JobCommentImportantView))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor},
                    new Setter {Property = StackLayout.SpacingProperty, Value = 3},
                    new Setter {Property = Layout.PaddingProperty, Value = new Thickness(10, 0, 10, 10)}
                }
            };

            var whatsNewStyle = new Style(typeof(WhatsNewView))
            {
                BasedOn = baseStackLayoutStyle,
            };

            // Sets the navigation bar background and title text colors for NavigationPage.
            var navigationBarStyle = new Style(typeof(NavigationPage))
            {
                Setters =
                {
                    new Setter{Property = NavigationPage.BarBackgroundColorProperty, Value = colorSet.MainSecondaryColor},
                    new Setter{Property = NavigationPage.BarTextColorProperty, Value = colorSet.TitleColor}
                }
            };

            // Sets Frame properties, so SeparatorLine must be a Frame subtype; the line shows as
            // the frame's SeparatorBorderColor border on a transparent background. Its height
            // comes from SeparatorLineHeight, and its horizontal inset from
            // SeparatorHorizontalOffset on both sides.
            var baseSeparatorLineStyle = new Style(typeof(SeparatorLine))
            {
                Setters =
                {
                    new Setter{Property = View.MarginProperty, Value = new Thickness(Dimensions.SeparatorHorizontalOffset, 0)},
                    new Setter{Property = Layout.PaddingProperty, Value = 0},
                    new Setter{Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent},
                    new Setter{Property = Frame.HasShadowProperty, Value = false},
                    new Setter{Property = Frame.BorderColorProperty, Value = colorSet.SeparatorBorderColor},
                    new Setter{Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand},
                    new Setter{Property = VisualElement.HeightRequestProperty, Value = Dimensions.SeparatorLineHeight}
                }
            };

            // Replaces only the margin, adding SeparatorHeight above and below while keeping the
            // same side offsets.
            var separatorLineWithMargin = new Style(typeof(SeparatorLineWithMargin))
            {
                BasedOn = baseSeparatorLineStyle,
                Setters =
                {
                    new Setter { Property = View.MarginProperty,
                        Value = new Thickness(Dimensions.SeparatorHorizontalOffset,
                                                     Dimensions.SeparatorHeight) },
                }
            };

            // Keeps the base geometry and switches the border to ControlBgColor.
            var lightSeparatorLineStyle = new Style(typeof(LightSeparatorLine))
            {
                BasedOn = baseSeparatorLineStyle,
                Setters =
                {
                    new Setter {Property = Frame.BorderColorProperty, Value = colorSet.ControlBgColor}
                }
            };

            // Thickness(left, top, right, bottom) puts SeparatorHeight above only and keeps the
            // side offsets.
            var separatorLineWithTopMargin = new Style(typeof(SeparatorLineWithTopMargin))
            {
                BasedOn = baseSeparatorLineStyle,
                Setters =
                {
                    new Setter { Property = View.MarginProperty,
                        Value = new Thickness(Dimensions.SeparatorHorizontalOffset,
                                              Dimensions.SeparatorHeight, Dimensions.SeparatorHorizontalOffset, 0) }
                }
            };

            // Mirror of the top-margin variant, with SeparatorHeight below only.
            var separatorLineWithBottomMargin = new Style(typeof(SeparatorLineWithBottomMargin))
            {
                BasedOn = baseSeparatorLineStyle,
                Setters =
                {
                    new Setter { Property = View.MarginProperty,
                        Value = new Thickness(Dimensions.SeparatorHorizontalOffset,
                                              0, Dimensions.SeparatorHorizontalOffset, Dimensions.SeparatorHeight) }
                }
            };

            // Left margin adds the control left padding to the usual offset. With an offset of 15
            // and a left padding of 10, the line starts 25 in and ends 15 from the right edge.
            var separatorLineWithLeftMargin = new Style(typeof(SeparatorLineWithLeftMargin))
            {
                BasedOn = baseSeparatorLineStyle,
                Setters =
                {
                    new Setter { Property = View.MarginProperty,
                        Value = new Thickness(Dimensions.SeparatorHorizontalOffset + Dimensions.DefaultControlLeftPadding,
                                              0, Dimensions.SeparatorHorizontalOffset, 0) }
                }
            };

            // Gives every plain ActivityIndicator the BlueLight color used by the buttons.
            var activityIndicatorStyle = new Style(typeof(ActivityIndicator))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = ActivityIndicator.ColorProperty,
                        Value = colorSet.BlueLight
                    }
                }
            };

            // Uses DefaultControlPadding for padding, which Dimensions supplies as a ready value.
            var titleSwitchStyle = new Style(typeof(TitleSwitchControl))
            {
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor },
                    new Setter {Property = Layout.PaddingProperty, Value = Dimensions.DefaultControlPadding }
                }
            };

            // The selected tab uses BlueLight. The unselected underline uses MainSecondaryColor,
            // the same color as the bar background, so it does not show.
            var tabLayotStyle = new Style(typeof(TabLayout))
            {
                Setters =
                {
                    new Setter {Property = TabLayout.SelectedColorProperty, Value = colorSet.BlueLight },
                    new Setter {Property = TabLayout.UnselectedTextColorProperty, Value = colorSet.TitleColor },
                    new Setter {Property = TabLayout.UnselectedUnderlineColorProperty, Value = colorSet.MainSecondaryColor },
                    new Setter{Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor},
                }
            };

            // The placeholder text comes from the Texts resources, so every plain SearchBar shows
            // the same prompt unless its own Placeholder is set.
            var searchBarStyle = new Style(typeof(SearchBar))
            {
                Setters =
                {
                    new Setter {Property = View.MarginProperty, Value = 0 },
                    new Setter {Property = SearchBar.FontSizeProperty, Value = Dimensions.DefaultFontSize },
                    new Setter {Property = SearchBar.PlaceholderProperty, Value = Texts.PlaceholderSearch },
                    new Setter {Property = SearchBar.PlaceholderColorProperty, Value = colorSet.LightTextColor },
                    new Setter {Property = SearchBar.TextColorProperty, Value = colorSet.TitleColor },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor },
                }
            };

            // Inherits all the SearchBar setters and adds the inner field color that only
            // ExtendedSearchBar defines.
            var extendedSearchBarStyle = new Style(typeof(ExtendedSearchBar))
            {
                BasedOn = searchBarStyle,
                Setters =
                {
                    new Setter {Property = ExtendedSearchBar.InnerBackgroundColorProperty, Value = colorSet.SearchBarInnerColor },
                }
            };

            var multiThemeContentView = new Style(typeof(MultiThemeContentView))
            {
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor }
                }
            };

            // The shape is fixed per platform when the style is built: circles on iOS, rectangles
            // elsewhere. The outline uses LightTextColor and the fill uses BlueLight.
            var checboxStyle = new Style(typeof(Checkbox))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Checkbox.OutlineColorProperty,
                        Value = colorSet.LightTextColor
                    },
                    new Setter
                    {
                        Property = Checkbox.OutlineWidthProperty,
                        Value = 1.5f
                    },
                    new Setter
                    {
                        Property = Checkbox.FillColorProperty,
                        Value = colorSet.BlueLight
                    },
                    new Setter
                    {
                        Property = Checkbox.ShapeProperty,
                        Value = Device.RuntimePlatform == Device.iOS
                            ? Shape.Circle
                            : Shape.Rectangle
                    },

                }
            };

            // Adds no setters, so it looks the same as the implicit Checkbox style. Its Class
            // makes it a style class applied only to check boxes whose StyleClass lists that key.
            var checboxSmallStyle = new Style(typeof(Checkbox))
            {
                BasedOn = checboxStyle,
                Class = StyleKeys.FixedTitleWithLabelAndCheckboxCheckboxStyle
            };

            // Although named small, this carries no Class or key. It is the implicit Switch style
            // and only sets the on-color.
            var switchSmallStyle = new Style(typeof(Switch))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Switch.OnColorProperty,
                        Value = colorSet.BlueLight
                    }
                }
            };

            // Thickness(PagePadding, 0) puts PagePadding left and right and 0 top and bottom. It
            // is stored under "verticalThickness".
            var vertuicalThickness = new Thickness(Dimensions.PagePadding, 0);
            var allThickness = new Thickness(Dimensions.PagePadding);
            // Thickness(0, PagePadding) puts PagePadding top and bottom only. It is stored under
            // "listItemStyle", so that key holds a Thickness, not a Style.
            var horizontalThickness = new Thickness(0, Dimensions.PagePadding);
            // On Android the value is negative and one larger than the page padding: with a
            // PagePadding of 10 it is -11. Used as a top thickness, it pulls the bar up past the
            // padding. Other platforms get 0.
            var tearoffThickness = Device.RuntimePlatform == Device.Android ? -(Dimensions.PagePadding + 1) : 0;
            var progressBarPadding = new Thickness(0, tearoffThickness, 0, 0);
            // Android gets a -7 bottom value, and other platforms get no offset.
            var progressBottomBarPadding = new Thickness(0, 0, 0, Device.RuntimePlatform == Device.Android ? -7 : 0);
            // All sides 0. It is stored under "connectionIndicatorBottomPadding" so that key
            // resolves to zero padding.
            var bottomBarPadding = new Thickness(0, 0, 0, 0);

            // Base for the three imaged field styles below. It sets spacing 6, left and right
            // padding from DefaultControlLeftPadding with 5 top and bottom, and a margin of 10
            // above only.
            var imageFieldBaseStyle = new Style(typeof(ImagedField))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter {Property = StackLayout.SpacingProperty, Value = 6 },
                    new Setter {Property = Layout.PaddingProperty, Value = new Thickness(Dimensions.DefaultControlLeftPadding, 5)},
                    new Setter {Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 0)},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor}
                }
            };

            // A style class named "RadioButtonStyle", reached through StyleClass rather than
            // implicitly. Checked items get a BlueLight background with SecondaryBackgroundColor
            // text, and unchecked items keep BlueLight text on a transparent item background.
            var radioButtonStyle = new Style(typeof(RadioButton))
            {
                Class = "RadioButtonStyle",
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = Button.CornerRadiusProperty, Value = 15},
                    new Setter { Property = Button.PaddingProperty, Value = 4},
                    new Setter { Property = Button.TextColorProperty, Value = colorSet.BlueLight},
                    new Setter { Property = RadioButton.CheckedBackgroundColorProperty, Value = colorSet.BlueLight},
                    new Setter { Property = RadioButton.CheckedTextColorProperty, Value = colorSet.SecondaryBackgroundColor},
                    new Setter { Property = RadioButton.UncheckedTextColorProperty, Value = colorSet.BlueLight},
                    new Setter { Property = RadioButton.ItemBackgroundColorProperty, Value = Color.Transparent},
                }
            };

            // This and the two styles below add no setters. They only bring their control types
            // under imageFieldBaseStyle.
            var imageButtonFieldStyle = new Style(typeof(ImagedButtonField))
            {
                BasedOn = imageFieldBaseStyle
            };

            var imageButtonMarkerFieldStyle = new Style(typeof(ImagedButtonMarkerField))
            {
                BasedOn = imageFieldBaseStyle
            };

            var imageButtonAdditionalLabelFieldSyle = new Style(typeof(ImageButtonAdditionalLabelField))
            {
                BasedOn = imageFieldBaseStyle
            };

            // Stored under "LoginPageStackLayoutStyle". Its margin of 0 repeats the base value,
            // while its horizontal orientation, spacing, padding and LoginTextViewBgColor
            // background replace the base.
            var loginTextStackStyle = new Style(typeof(StackLayout))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter {Property = StackLayout.SpacingProperty, Value = Dimensions.DefaultMargin },
                    new Setter {Property = View.MarginProperty, Value = 0 },
                    new Setter {Property = Layout.PaddingProperty, Value = new Thickness(7, 10)},
                    new Setter {Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal},
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.LoginTextViewBgColor}
                }
            };

            // Keyed as "LoginPageFrameStyle". It draws a LightTextColor border with radius 5, no
            // shadow and no padding around the login inputs.
            var loginTextFrameStyle = new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter {Property = Frame.CornerRadiusProperty, Value = 5},
                    new Setter {Property = Layout.PaddingProperty, Value = 0},
                    new Setter {Property = Frame.HasShadowProperty, Value = false},
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor},
                    new Setter {Property = Frame.BorderColorProperty, Value = colorSet.LightTextColor},
                }
            };

            // Keyed as "ToastViewFrameStyle". It places the frame at the bottom center with 20
            // margin on all sides, at 0.9 opacity over ToastBgColor.
            var toastFrameStyle = new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter {Property = Frame.CornerRadiusProperty, Value = 10},
                    new Setter {Property = VisualElement.OpacityProperty, Value = .9},
                    new Setter {Property = Frame.HasShadowProperty, Value = false},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.ToastBgColor},
                    new Setter {Property = View.VerticalOptionsProperty, Value = LayoutOptions.End},
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter {Property = View.MarginProperty, Value = new Thickness(20)}
                }
            };

            // Keyed "TappableViewStyle": a transparent ContentView with padding 10 on every side.
            var toastViewStyle = new Style(typeof(ContentView))
            {
                Setters =
                {
                    new Setter{Property = Layout.PaddingProperty, Value = 10},
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent},
                }
            };

            // Has no BasedOn and is keyed "statusNotificationCellStackLayoutStyle". That key is
            // spelled the same as the local statusNotificationCellStackLayoutStyle below, but the
            // key refers to this style instead.
            var notificationCellStackLayoutStyle = new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter {Property = Layout.PaddingProperty, Value = Dimensions.ListViewCellPadding},
                    new Setter {Property = StackLayout.SpacingProperty, Value = 8},
                    new Setter {Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal},
                    new Setter {Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand},
                    new Setter {Property = View.MarginProperty, Value = new Thickness(0, 15, 0, 0)}
                }
            };

            // The implicit MultiThemeControlStackLayout style: zero stack settings with the
            // MainSecondaryColor background.
            var statusNotificationCellStackLayoutStyle = new Style(typeof(MultiThemeControlStackLayout))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor}
                }
            };

            // Same pattern for page-level stacks, using MainPageBackgroundColor.
            var pageStackLayoutStyle = new Style(typeof(MultiThemePageStackLayout))
            {
                BasedOn = baseStackLayoutStyle,
                Setters =
                {
                    new Setter {Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainPageBackgroundColor }
                }
            };

            // Targets the base Layout type and is never added itself. It only supplies PagePadding
            // on all sides and the list header background to the three header styles below.
            var headerStyle = new Style(typeof(Layout))
            {
                Setters =
                {
                    new Setter { Property = Layout.PaddingProperty, Value = allThickness },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = colorSet.ListHeaderBackground }
                }
            };

            // Implicit for UnderlinedGridCellLayout. It keeps the header padding but replaces the
            // header background with MainSecondaryColor.
            var headerItemGridStyle = new Style(typeof(UnderlinedGridCellLayout))
            {
                BasedOn = headerStyle,
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = colorSet.MainSecondaryColor }
                }
            };

            // Keyed "listHeaderGridStyle" so it does not collide with the implicit Grid style.
            // Referencing it gives a header Grid the padding and background that the implicit
            // style zeroes or leaves unset.
            var headerGridStyle = new Style(typeof(Grid))
            {
                BasedOn = headerStyle
            };
            // Keyed "listHeaderStackStyle" for the same reason, layering header padding and
            // background over an otherwise plain StackLayout.
            var headerStackStyle = new Style(typeof(StackLayout))
            {
                BasedOn = headerStyle
            };
            // The collection initializer calls the Add overload matching each item. A Style with
            // no Class becomes an implicit style keyed by its target type, a Style with Class
            // becomes a style class, and a key/value pair is stored under its key. The helper
            // results go through whichever overload their type matches. StyleKeys.True and
            // StyleKeys.False hold boolean values that markup can reference by key.
            return new ResourceDictionary
            {
                baseButtonStyle,
                extendedButtonStyle,
                borderButtonStyle,
                baseSmallButtonStyle,
                bigLinkButtonStyle,
                { "switchButtonStyle", checkMarkButtonStyle },
                { "FixedButtonStyle", iconButtonStyle },
                { "LoginButtonStyle", loginButton },
                _editableControlStyle.CreateControlsStyles(Dimensions.DefaultFontSize, titleFontSizeStyle, colorSet),
                _labelStyle.CreateControlsStyles(Dimensions.DefaultFontSize, titleFontSizeStyle, colorSet),
                titleWithCheckMarkButtonStyle,
                jobListGridStyle,
                baseScrollViewStyle,
                baseListViewStyle,
                extendedtListStyle,
                autosizeableListStyle,
                bunchedListViewStyle,
                bunchedGroupedListViewStyle,
                nonselectableListStyle,
                collectionListViewStyle,
                baseStackLayoutStyle,
                horizStyle,
                statusNotificationCellStackLayoutStyle,
                pageStackLayoutStyle,
                jobCellStackLayoutStyle,
                controlsGroupContainerStyle,
                controlsGroupContainerDoubleMarginStyle,
                areaLayoutStyle,
                areaCollapsibleLayoutStyle,
                areaCollapsibleUntitledLayoutStyle,
                helpInstallationUntitledLayoutStyle,
                titleFontSizeLayoutStyle,
                commentCellStyle,
                importantCellStyle,
                whatsNewStyle,
                navigationBarStyle,
                multiThemeContentView,
                baseSeparatorLineStyle,
                separatorLineWithBottomMargin,
                separatorLineWithMargin,
                lightSeparatorLineStyle,
                separatorLineWithTopMargin,
                separatorLineWithLeftMargin,
                activityIndicatorStyle,
                tabLayotStyle,
                titleSwitchStyle,
                searchBarStyle,
                extendedSearchBarStyle,
                checboxStyle,
                checboxSmallStyle,
                switchSmallStyle,
                { "verticalThickness", vertuicalThickness },
                { "listItemStyle", horizontalThickness },
                headerItemGridStyle,
                { "listHeaderGridStyle", headerGridStyle },
                { "listHeaderStackStyle", headerStackStyle },
                { "statusNotificationCellStackLayoutStyle", notificationCellStackLayoutStyle },
                { "progressBarPadding", progressBarPadding },
                { "progressBottomBarPadding", progressBottomBarPadding },
                { "connectionIndicatorBottomPadding", bottomBarPadding },
                imageFieldBaseStyle,
                imageButtonFieldStyle,
                imageButtonMarkerFieldStyle,
                imageButtonAdditionalLabelFieldSyle,
                radioButtonStyle,
                { "TappableViewStyle", toastViewStyle },
                { "LoginPageFrameStyle", loginTextFrameStyle },
                { "ToastViewFrameStyle", toastFrameStyle },
                { "LoginPageStackLayoutStyle", loginTextStackStyle },
                { StyleKeys.True, true},
                { StyleKeys.False, false },
                _convertorResources.GetConvertorResources(),
                _colorResources.GetColorResources(colorSet)
            };
        }
    }
}
