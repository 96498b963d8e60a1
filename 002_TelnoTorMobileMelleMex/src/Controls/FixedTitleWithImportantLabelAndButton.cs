/*
 * Adds an attention marker image that shows only while IsImportant is true. CreateControl makes
 * the marker before calling the base CreateControl. AddColumns appends three auto-width columns,
 * and FinishColumnLayout places the button, the marker and the counter in turn, then sets the
 * underline span.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Extensions;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// It allows us to show that a field is important via an attention marker beside it.
    /// </summary>
    public class FixedTitleWithImportantLabelAndButton : FixedTitleWithLabelAndButton
    {
        public static readonly BindableProperty IsImportantProperty = BindableProperty.Create(
            nameof(IsImportant), typeof(bool), typeof(FixedTitleLabel), false, BindingMode.OneWay);

        protected Image ImportantControl;

        protected override void AddColumns()
        {
            base.AddColumns();
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        }

        public bool IsImportant
        {
            get { return (bool)GetValue(IsImportantProperty); }
            set
            {
                if (IsImportant == value)
                    return;

                SetValue(IsImportantProperty, value);
                OnPropertyChanged(nameof(IsImportant));
            }
        }

        protected virtual void SetImportantControlColumn()
        {
            // Counting from the end keeps the marker in the first of the three added columns: with
            // 4 base columns there are 7, so it lands in column 4.
            Grid.SetColumn(ImportantControl, ColumnDefinitions.Count - 3); // ColumnDefinitions.Count - 1 is the counter width (or spacer)
        }

        protected override void FinishColumnLayout()
        {
            // The underline span is set after the other placements.
            SetButtonControlColumn();
            SetImportantControlColumn();
            SetCounterControlColumn();
            SetUnderlineColumnSpan();
        }

        protected virtual void CreateImportantControl()
        {
            ImportantControl = new Image
            {
                Source = "attentionMarker",
                BindingContext = this
            };

            // Visibility follows IsImportant because the binding context is this control, so the
            // marker stays hidden while the value is false.
            ImportantControl.SetBinding(IsVisibleProperty, IsImportantProperty.PropertyName);

            Grid.SetRow(ImportantControl, 1);
            Children.Add(ImportantControl);
        }

        protected override void CreateControl()
        {
            CreateImportantControl();
            base.CreateControl();
        }
    }
}
