/*
 * Puts a checkbox in an extra auto-width column to the right of a titled label, with its check
 * state driven by IsToggled. The constructor creates the checkbox, places it in row 1 of the last
 * column and adds it to the grid. The underline is stretched across every column.
 */
using Xamarin.Forms;
using IntelliAbb.Xamarin.Controls;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class FixedTitleWithLabelAndCheckbox : FixedTitleLabel
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(
            nameof(IsToggled), typeof(bool), typeof(FixedTitleWithLabelAndCheckbox), default(bool), BindingMode.OneWay);

        public Checkbox CheckboxControl;

        public bool IsToggled
        {
            get { return (bool)GetValue(IsToggledProperty); }
            set
            {
                if (IsToggled == value)
                    return;

                SetValue(IsToggledProperty, value);
                // The checkbox is also set directly, besides its binding from CreateCheckbox, so
                // it matches the new value at once.
                CheckboxControl.IsChecked = value;
                OnPropertyChanged(nameof(IsToggled));
            }
        }

        protected void CreateCheckbox()
        {
            CheckboxControl = new Checkbox()
            {
                BindingContext = this,
                HorizontalOptions = LayoutOptions.End,
                InputTransparent = true
            };
            CheckboxControl.SetStyleWithClass(StyleKeys.FixedTitleWithLabelAndCheckboxCheckboxStyle);
            CheckboxControl.SetBinding(Checkbox.IsCheckedProperty, nameof(IsToggled));
        }

        public FixedTitleWithLabelAndCheckbox()
        {
            CreateCheckbox();
            Grid.SetRow(CheckboxControl, 1);                            // Aligning the control within the cell.
            // Count - 1 is whichever column is last when this constructor body runs.
            Grid.SetColumn(CheckboxControl, ColumnDefinitions.Count - 1);
            Children.Add(CheckboxControl);
        }

        protected override void AddColumns()
        {
            base.AddColumns();
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });   // Adds a checkbox view.
        }

        protected override void SetUnderlineColumnSpan()
        {
            Grid.SetColumnSpan(Underline, ColumnDefinitions.Count); // Adding underline area at the bottom of the grid.
        }
    }
}
