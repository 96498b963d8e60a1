/*
 * Adds a required-field marker to the titled control: a vertical bar in a new Auto-width column 0,
 * spanning the rows present when it is built, with its width and color bound to LeftLineWidth and
 * LeftLineColor. Init inserts that column, so the title and control move to columns 1 and 2 and
 * the underline spans every column. The base constructor runs before CreateLeftLine, so Control
 * and RowDefinitions already exist when the bar is built.
 */
using System;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal partial class FixedTitleButtonRequired : FixedTitleWithButton
    {
        public static readonly BindableProperty LeftLineWidthProperty =
            BindableProperty.Create(nameof(LeftLineWidth), typeof(double), typeof(FixedTitleButtonRequired), 2.0, BindingMode.TwoWay, propertyChanged: LeftLineWidthPropertyChanged);

        public static readonly BindableProperty LeftLineColorProperty =
            BindableProperty.Create(nameof(LeftLineColor), typeof(Color), typeof(FixedTitleButtonRequired), Color.Red, BindingMode.TwoWay);

        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(FixedTitleButtonRequired), false, BindingMode.TwoWay);

        BoxView _leftLine;

        public double LeftLineWidth
        {
            get => (double)GetValue(LeftLineWidthProperty);
            set
            {
                // Returns early on an unchanged value, so neither SetValue nor the extra
                // caller-named OnPropertyChanged fires.
                if (LeftLineWidth == value)
                {
                    return;
                }
                SetValue(LeftLineWidthProperty, value);
                OnPropertyChanged();
            }
        }

        public Color LeftLineColor
        {
            get => (Color)GetValue(LeftLineColorProperty);
            set
            {
                if (LeftLineColor == value)
                {
                    return;
                }
                SetValue(LeftLineColorProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set
            {
                if (IsValid == value)
                {
                    return;
                }
                SetValue(IsValidProperty, value);
                OnPropertyChanged();
            }
        }

        protected BoxView LeftLine
        {
            get => _leftLine;
            set
            {
                if (Equals(_leftLine, value))
                {
                    return;
                }
                _leftLine = value;
                OnPropertyChanged();
            }
        }

        public FixedTitleButtonRequired() => CreateLeftLine();

        protected override void Init()
        {
            // Set before base.Init, so the base initialization already sees the title width as not
            // fixed.
            IsFixedTitleWidth = false;

            base.Init();

            // Inserting at index 0 does not renumber children's Grid.Column values, which is why
            // the title and control column setters are overridden to 1 and 2.
            ColumnDefinitions.Insert(0, new ColumnDefinition
            {
                Width = GridLength.Auto
            });
        }

        protected override void SetTitleControlColumn() => Grid.SetColumn(TitleControl, 1);
        protected override void SetControlColumn() => Grid.SetColumn(Control, 2);

        protected virtual void CreateLeftLine()
        {
            var boxView = new BoxView();

            // The bindings below are by name, so with this control as context they resolve to
            // LeftLineWidth and LeftLineColor.
            boxView.BindingContext = this;
            boxView.HorizontalOptions = LayoutOptions.FillAndExpand;
            boxView.VerticalOptions = LayoutOptions.FillAndExpand;

            LeftLine = boxView;

            SetLeftLineMargin();

            LeftLine.SetBinding(WidthRequestProperty, nameof(LeftLineWidth));
            LeftLine.SetBinding(BackgroundColorProperty, nameof(LeftLineColor));

            // The row span is read once here, so rows added afterwards are not covered by the bar.
            Grid.SetRowSpan(LeftLine, RowDefinitions.Count);
            Grid.SetColumn(LeftLine, 0);

            Children.Add(LeftLine);
        }

        protected void SetLeftLineMargin()
        {
            // Bar width plus right margin equals the default left padding. With padding 16 and
            // width 2 the margin is 14, so column 0 stays 16 wide. The current width is used once
            // here rather than bound.
            LeftLine.Margin = new Thickness(0, 0, Dimensions.DefaultControlPadding.Left - LeftLineWidth, 0);
            Control.AddMargin(ThicknessSide.Right, LeftLineWidth);
        }

        protected override void CreateUnderline()
        {
            base.CreateUnderline();

            // Indents the underline by the padding so that, spanning all columns, it starts past
            // the bar column.
            Underline.ModifyMargin(ThicknessSide.Left, Dimensions.DefaultControlPadding.Left);
        }

        protected override void SetUnderlineColumnSpan() => Grid.SetColumnSpan(Underline, ColumnDefinitions.Count);
    }
}
