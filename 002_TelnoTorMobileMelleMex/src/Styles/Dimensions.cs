/*
 * Holds the app's sizes, spacings, font sizes and thicknesses, mostly recomputed on each read from
 * platform checks and a base font size. Each font size is an offset from DefaultFontSize: a G-n
 * member adds n and an L-n member subtracts n. The GetFontSize methods take an explicit base.
 * TitleWidth is worked out once and cached in _titleWidth until Init resets it, which
 * AppStyles.SetStyle does. Members declared as fields are evaluated once at type initialization,
 * while properties are evaluated on every read.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles
{
    public static class Dimensions
    {
        /// <summary>
        /// 15 on iOS and 16 elsewhere. The field is writable, and every derived font size picks up
        /// a new value on its next read.
        /// </summary>
        public static double DefaultFontSize = (Device.RuntimePlatform == Device.iOS) ? 15 : 16;
        public static double CounterFontSize = 12;
        
        public static void Init()
        {
            // -1 marks the width as not yet computed, so the next TitleWidth read works it out
            // again.
            _titleWidth = -1;
        }

        public static int PagePadding => 0;

        public static int GridRowSpacing => 0;
        public static int GridColumnSpacing => 0;

        public static int StackSpacing => 0;

        public static double SeparatorHeight => 14;

        public static double DefaultMargin => 8;

        public static double SeparatorLineHeight => 1;
        /// <summary>
        /// 14 / 2 gives 7. The int cast truncates, so an odd height such as 15 would also give 7.
        /// </summary>
        public static double HalfSeparatorHeight => (int)(SeparatorHeight / 2);

        #region Fonts
        
        /// <summary>
        /// With the Android base of 16, FontSizeG9 is 25; with the iOS base of 15 it is 24.
        /// </summary>
        public static double FontSizeG9 => GetFontSizeG9(DefaultFontSize);
        public static double FontSizeG8 => GetFontSizeG8(DefaultFontSize);
        public static double FontSizeG7 => GetFontSizeG7(DefaultFontSize);
        public static double FontSizeG6 => GetFontSizeG6(DefaultFontSize);
        public static double FontSizeG5 => GetFontSizeG5(DefaultFontSize);
        public static double FontSizeG4 => GetFontSizeG4(DefaultFontSize);
        public static double FontSizeG3 => GetFontSizeG3(DefaultFontSize);
        public static double FontSizeG2 => GetFontSizeG2(DefaultFontSize);
        public static double FontSizeG1 => GetFontSizeG1(DefaultFontSize);

        public static double GetFontSizeG9(double defaultFontSize) => defaultFontSize + 9;
        public static double GetFontSizeG8(double defaultFontSize) => defaultFontSize + 8;
        public static double GetFontSizeG7(double defaultFontSize) => defaultFontSize + 7;
        public static double GetFontSizeG6(double defaultFontSize) => defaultFontSize + 6;
        public static double GetFontSizeG5(double defaultFontSize) => defaultFontSize + 5;
        public static double GetFontSizeG4(double defaultFontSize) => defaultFontSize + 4;
        public static double GetFontSizeG3(double defaultFontSize) => defaultFontSize + 3;
        public static double GetFontSizeG2(double defaultFontSize) => defaultFontSize + 2;
        public static double GetFontSizeG1(double defaultFontSize) => defaultFontSize + 1;

        /// <summary>
        /// FontSizeL7 is 16 - 7 = 9 on Android and 15 - 7 = 8 on iOS.
        /// </summary>
        public static double FontSizeL1 => GetFontSizeL1(DefaultFontSize);
        public static double FontSizeL2 => GetFontSizeL2(DefaultFontSize);
        public static double FontSizeL3 => GetFontSizeL3(DefaultFontSize);
        public static double FontSizeL4 => GetFontSizeL4(DefaultFontSize);
        public static double FontSizeL5 => GetFontSizeL5(DefaultFontSize);
        public static double FontSizeL6 => GetFontSizeL6(DefaultFontSize);
        public static double FontSizeL7 => GetFontSizeL7(DefaultFontSize);

        public static double GetFontSizeL1(double defaultFontSize) => defaultFontSize - 1;
        public static double GetFontSizeL2(double defaultFontSize) => defaultFontSize - 2;
        public static double GetFontSizeL3(double defaultFontSize) => defaultFontSize - 3;
        public static double GetFontSizeL4(double defaultFontSize) => defaultFontSize - 4;
        public static double GetFontSizeL5(double defaultFontSize) => defaultFontSize - 5;
        public static double GetFontSizeL6(double defaultFontSize) => defaultFontSize - 6;
        public static double GetFontSizeL7(double defaultFontSize) => defaultFontSize - 7;

        /// <summary>
        /// Android uses the Medium named size, other platforms use Default, both resolved for
        /// Label.
        /// </summary>
        public static double LargeFontSize => Device.GetNamedSize(Device.RuntimePlatform == Device.Android ? NamedSize.Medium : NamedSize.Default, typeof(Label));

        #endregion

        #region Paddings

        /// <summary>
        /// Any value of zero or less means the width has not been computed yet.
        /// </summary>
        private static double _titleWidth = -1;
        private static readonly double _titleWidthDefault = 120;

        public static Thickness CaptionLabelPadding => new Thickness(10, 2);
        public static Thickness DefaultControlPadding => new Thickness(10, 0);

        public static Thickness DefaultControlWithOutTitlePadding => new Thickness(10, 8);

        public static double DefaultControlLeftPadding => DefaultControlPadding.Left;
        public static double DefaultControlRightPadding => DefaultControlPadding.Right;

        /// <summary>
        /// Takes the right side from DefaultControlPadding, giving Thickness(0, 0, 10, 0).
        /// </summary>
        public static Thickness ControlRightOnlyPadding => new Thickness(0, 0, DefaultControlRightPadding, 
            0);

        /// <summary>
        /// 14 on Android and 13 on iOS.
        /// </summary>
        public static double TitleFontSize => FontSizeL2;

        public static double TitleWidth
        {
            get
            {
                if (_titleWidth > 0)
                {
                    return _titleWidth;
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    // Android measures the caption text plus two underscores through the platform
                    // service. A result of zero or less falls back to 120, which is positive and
                    // therefore cached.
                    _titleWidth = DependencyService.Get<IMeasureService>().MeasureLabelWidth($"{Texts.JobDetailsCustomerNameAndNum}__");
                    if (_titleWidth <= 0)
                    {
                        _titleWidth = _titleWidthDefault;
                    }
                }
                else
                {
                    // Other platforms skip measuring and cache the fixed 120.
                    _titleWidth = _titleWidthDefault;
                }

                return _titleWidth;
            }
        }

        public static int MaxBackButtonLength => 12;

        /// <summary>
        /// Gives Thickness(10, 0, 10, 0): the control's horizontal padding with no vertical
        /// padding.
        /// </summary>
        public static Thickness TitleLabelPadding =>
            new Thickness(DefaultControlPadding.Left, 0, DefaultControlPadding.Right, 0);

        #region ListView

        public static Thickness ListViewCellMargin => new Thickness(0, 10);

        public static Thickness ListViewCellBottomPadding => new Thickness(0, 0, 0, 10);
        public static Thickness ListViewCellTopPadding => new Thickness(0, 10, 0, 0);

        public static Thickness ListViewCellPadding => new Thickness(10, 8);

        #endregion

        #endregion

        #region ActionBar

        public static double MaxIconButtonHeight => Device.RuntimePlatform == Device.iOS ? 28 : 24;
        public static double MaxIconButtonWidth => Device.RuntimePlatform == Device.iOS ? 38 : 34;

        /// <summary>
        /// Computed once at type initialization: 38 by 28 on iOS, 34 by 24 elsewhere.
        /// </summary>
        public static Size IconButtonSize = new Size(MaxIconButtonWidth, MaxIconButtonHeight);

        /// <summary>
        /// Half the space left beside the chevron within the icon button: (38 - 14) / 2 = 12 on iOS
        /// and (34 - 10) / 2 = 12 elsewhere.
        /// </summary>
        public static double JobDetailsStatusLabelRightMargin => (IconButtonSize.Width - ChevronDownWidth) / 2;

        private static readonly double ChevronDownWidth =
            Device.RuntimePlatform == Device.iOS ? 14 : 10;
        #endregion
        /// <summary>
        /// On iOS the margin is left -5 and right -5 - 10 = -15; elsewhere it is left 0 and right
        /// -10.
        /// </summary>
        public static Thickness FixedTitleSeparatorLineMargin =>
            new Thickness(SeparatorHorizontalOffset,0,SeparatorHorizontalOffset-TitleLabelPadding.Right,0);

        /// <summary>
        /// A field, so it is computed once from DefaultControlPadding at type initialization rather
        /// than on each read.
        /// </summary>
        public static Thickness JobDetailsHeaderPadding = DefaultControlPadding.Modify(ThicknessSide.Vertical, 5);

        public static int SeparatorHorizontalOffset = Device.RuntimePlatform == Device.iOS ? -5 : 0;
    }
}
