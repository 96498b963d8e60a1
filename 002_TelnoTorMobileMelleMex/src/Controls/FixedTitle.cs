/*
 * Builds a three-row grid for a form field: spacing, then the title in row 1, then a bottom row
 * holding the underline. Construction runs through the virtual Init, which adds rows and columns
 * before it creates the title and the underline, so derived classes shape the grid by overriding
 * AddRows, AddColumns and the create and placement hooks. The title and the underline bind to this
 * grid's own properties. Two callbacks react later: one resizes the title column when
 * IsFixedTitleWidth changes, the other maps ViewStatus onto visibility, enabled state and opacity.
 */
using System;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Grid row of a form: a title in the first column of row 1, an underline along the bottom
    /// row, and the columns derived controls add for their content. Rows 0 and 2 are the spacing
    /// above and below the content.
    /// </summary>
    public class FixedTitle : Grid, IUnderlined
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(FixedTitle), null, BindingMode.OneWay);

        public static readonly BindableProperty TitleColorProperty =
            BindableProperty.Create(nameof(TitleColor), typeof(Color), typeof(FixedTitle), Color.Default, BindingMode.OneWay);

        /// <summary>
        /// Defaults to the shared title font size rather than the label's own.
        /// </summary>
        public static readonly BindableProperty TitleFontSizeProperty =
            BindableProperty.Create(nameof(TitleFontSize), typeof(double), typeof(FixedTitle), Dimensions.TitleFontSize, BindingMode.OneWay);

        public static readonly BindableProperty TitleFontAttributesProperty =
            BindableProperty.Create(nameof(TitleFontAttributes), typeof(FontAttributes), typeof(FixedTitle), FontAttributes.None, BindingMode.OneWay);

        /// <summary>
        /// Defaults to true; the underline's visibility follows it.
        /// </summary>
        public static readonly BindableProperty IsUnderlinedProperty =
            BindableProperty.Create(nameof(IsUnderlined), typeof(bool), typeof(FixedTitle), true, BindingMode.OneWay);

        /// <summary>
        /// True gives the title column the shared title width, so the values of a form line up;
        /// false lets the column take TitleColumnWidthType.
        /// </summary>
        public static readonly BindableProperty IsFixedTitleWidthProperty =
            BindableProperty.Create(nameof(IsFixedTitleWidth), typeof(bool), typeof(FixedTitle), true, BindingMode.OneWay,
                propertyChanged: IsFixedTitleWidthPropertyChanged);

        /// <summary>
        /// The Default status keeps the field visible, enabled and opaque; the callback runs only
        /// when the status changes.
        /// </summary>
        public static readonly BindableProperty ViewStatusProperty =
            BindableProperty.Create(nameof(ViewStatus), typeof(ViewStatus), typeof(FixedTitle), ViewStatus.Default, BindingMode.OneWay,
                propertyChanged: ViewStatusPropertyChanged);

        /// <summary>
        /// Assigned by CreateTitleControl and CreateUnderline during Init; derived overrides may
        /// assign their own views through the protected setters.
        /// </summary>
        private Label _titleControl;
        private SeparatorLine _underline;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                if (string.Equals(Title, value, StringComparison.Ordinal)) return;
                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        public Color TitleColor
        {
            get => (Color)GetValue(TitleColorProperty);
            set
            {
                if (TitleColor == value) return;
                SetValue(TitleColorProperty, value);
                OnPropertyChanged(nameof(TitleColor));
            }
        }

        public double TitleFontSize
        {
            get => (double)GetValue(TitleFontSizeProperty);
            set
            {
                if (TitleFontSize.Equals(value)) return;
                SetValue(TitleFontSizeProperty, value);
                OnPropertyChanged(nameof(TitleFontSize));
            }
        }

        public FontAttributes TitleFontAttributes
        {
            get => (FontAttributes)GetValue(TitleFontAttributesProperty);
            set
            {
                if (TitleFontAttributes == value) return;
                SetValue(TitleFontAttributesProperty, value);
                OnPropertyChanged(nameof(TitleFontAttributes));
            }
        }

        public bool IsUnderlined
        {
            get => (bool)GetValue(IsUnderlinedProperty);
            set
            {
                if (IsUnderlined == value) return;
                SetValue(IsUnderlinedProperty, value);
                OnPropertyChanged(nameof(IsUnderlined));
            }
        }

        public bool IsFixedTitleWidth
        {
            get => (bool)GetValue(IsFixedTitleWidthProperty);
            set
            {
                if (IsFixedTitleWidth == value) return;
                SetValue(IsFixedTitleWidthProperty, value);
                OnPropertyChanged(nameof(IsFixedTitleWidth));
            }
        }

        public ViewStatus ViewStatus
        {
            get => (ViewStatus)GetValue(ViewStatusProperty);
            set
            {
                if (ViewStatus == value) return;
                SetValue(ViewStatusProperty, value);
                OnPropertyChanged(nameof(ViewStatus));
            }
        }

        protected Label TitleControl
        {
            get => _titleControl;
            set
            {
                if (Equals(_titleControl, value)) return;
                _titleControl = value;
                OnPropertyChanged(nameof(TitleControl));
            }
        }

        /// <summary>
        /// Public to read, so other code can reach the line; only this class and derived ones can
        /// replace it.
        /// </summary>
        public SeparatorLine Underline
        {
            get => _underline;
            protected set
            {
                if (Equals(_underline, value)) return;
                _underline = value;
                OnPropertyChanged(nameof(Underline));
            }
        }

        /// <summary>
        /// Style key of the title label.
        /// </summary>
        protected virtual string TitleStyleKey => StyleKeys.FixedTitleControlBaseTitleStyle;

        /// <summary>
        /// Width of the title column while the title width is not fixed.
        /// </summary>
        public virtual GridLength TitleColumnWidthType => GridLength.Auto;

        /// <summary>
        /// Init is virtual and runs here, before derived constructors; derived classes add their
        /// content after it.
        /// </summary>
        public FixedTitle()
        {
            // Because this call comes from the base constructor, overrides of Init and its hooks
            // run before a derived constructor's body; they can rely on field initializers but not
            // on values set in that body.
            Init();
        }

        protected virtual void Init()
        {
            // Rows and columns must exist first, because the underline's row and column span below
            // are computed from their counts.
            AddRows();
            AddColumns();

            CreateTitleControl();
            Grid.SetRow(TitleControl, 1);
            SetTitleControlColumn();
            Children.Add(TitleControl);

            CreateUnderline();
            // The last row: with the three rows of AddRows that is row 2, and an override that
            // adds rows still puts the line at the bottom.
            Grid.SetRow(Underline, RowDefinitions.Count - 1);
            SetUnderlineColumnSpan();
            Children.Add(Underline);
        }

        protected virtual void AddRows()
        {
            // Rows 0 and 2 each take half a separator height around the auto-sized content row.
            RowDefinitions.Add(new RowDefinition { Height = Dimensions.HalfSeparatorHeight });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = Dimensions.HalfSeparatorHeight });
        }

        protected virtual void AddColumns()
        {
            // Reads IsFixedTitleWidth during construction, when it still holds its default of
            // true; later changes go through IsFixedTitleWidthPropertyChanged.
            ColumnDefinitions.Add(new ColumnDefinition { Width = SetTitleColumnWidth(IsFixedTitleWidth) });
        }

        protected GridLength SetTitleColumnWidth(bool isFixedTitleWidth)
        {
            // Fixed gives an absolute Dimensions.TitleWidth; otherwise the virtual
            // TitleColumnWidthType, which is GridLength.Auto unless overridden.
            return isFixedTitleWidth ? new GridLength(Dimensions.TitleWidth) : TitleColumnWidthType;
        }

        /// <summary>
        /// Width request for a view standing in the title's place; -1 leaves it to the layout.
        /// </summary>
        protected double SetTitleWidth(bool isFixedTitleWidth)
        {
            return isFixedTitleWidth ? Dimensions.TitleWidth : -1;
        }

        protected virtual void CreateTitleControl()
        {
            TitleControl = new Title
            {
                BindingContext = this,
                VerticalOptions = LayoutOptions.Center
            };
            // The style class is applied before the bindings; the title's text, colour, size and
            // attributes then follow this grid's properties.
            TitleControl.SetStyleWithClass(TitleStyleKey);

            TitleControl.SetBinding(Label.TextProperty, nameof(Title));
            TitleControl.SetBinding(Label.TextColorProperty, nameof(TitleColor));
            TitleControl.SetBinding(Label.FontSizeProperty, nameof(TitleFontSize));
            TitleControl.SetBinding(Label.FontAttributesProperty, nameof(TitleFontAttributes));
        }

        /// <summary>
        /// Column 0 by default; a derived grid can place the title elsewhere, and the width
        /// callback follows whichever column the title is in.
        /// </summary>
        protected virtual void SetTitleControlColumn() => Grid.SetColumn(TitleControl, 0);

        protected virtual void CreateUnderline()
        {
            Underline = new SeparatorLine
            {
                BindingContext = this,
                Margin = Dimensions.FixedTitleSeparatorLineMargin,
                VerticalOptions = LayoutOptions.End
            };
            // The line always stays in the grid; only its visibility follows IsUnderlined.
            Underline.SetBinding(IsVisibleProperty, nameof(IsUnderlined));
        }

        /// <summary>
        /// Spans every column defined so far: with the single base column the span is 1, and a
        /// derived grid with three columns gets 3.
        /// </summary>
        protected virtual void SetUnderlineColumnSpan() => Grid.SetColumnSpan(Underline, ColumnDefinitions.Count);

        private static void IsFixedTitleWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (FixedTitle)bindable;
            // There is nothing to resize while the title control is missing.
            if (control.TitleControl == null)
            {
                return;
            }

            var column = Grid.GetColumn(control.TitleControl);
            // The column index is checked against the definitions before use, so a title placed in
            // a column with no definition leaves the widths alone.
            if (column < control.ColumnDefinitions.Count)
            {
                control.ColumnDefinitions[column].Width = control.SetTitleColumnWidth((bool)newValue);
            }
        }

        /// <summary>
        /// Shows the field as the status says; see ViewStatus.
        /// </summary>
        private static void ViewStatusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (FixedTitle)bindable;
            var status = (ViewStatus)newValue;

            // Worked mapping: Hidden gives invisible, disabled, opacity 1; Inactive gives visible,
            // disabled, opacity 0.4; Invisible gives visible but disabled and fully transparent,
            // so the field still takes its space; Default and Normal give visible, enabled,
            // opacity 1.
            control.IsVisible = status != ViewStatus.Hidden;
            control.IsEnabled = status == ViewStatus.Default || status == ViewStatus.Normal;
            control.Opacity = status == ViewStatus.Inactive ? 0.4 : status == ViewStatus.Invisible ? 0 : 1;
        }
    }
}
