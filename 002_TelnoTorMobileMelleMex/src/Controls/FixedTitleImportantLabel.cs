/*
 * Adds an attention marker image to a clickable label. The marker's visibility is bound to
 * IsImportant, and a change to IsImportant also turns the label text red or back to the primary
 * dark color. AddControl lets the base add the label first. It then builds the marker in row 1,
 * appends an auto column and places the marker in it. A change to Text sets IsFixedTitleWidth
 * according to whether the text is blank.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class FixedTitleImportantLabel : FixedTitleClickableLabel
    {
        public static readonly BindableProperty IsImportantProperty =
            BindableProperty.Create(
                nameof(IsImportant), 
                typeof (bool), 
                typeof (FixedTitleLabel), 
                false,
                defaultBindingMode: BindingMode.OneWay);

        protected Image ImportantControl;

        public bool IsImportant
        {
            get => (bool) GetValue(IsImportantProperty);
            set
            {
                if (IsImportant == value)
                    return;
                
                SetValue(IsImportantProperty, value);
                OnPropertyChanged(nameof(IsImportant));
            }
        }

        protected virtual void CreateImportantControl()
        {
            ImportantControl = new Image {Source = "attentionMarker", BindingContext = this};
            
            // Binding context is this control, so the marker shows only while IsImportant is true;
            // the default false hides it.
            ImportantControl.SetBinding(IsVisibleProperty, IsImportantProperty.PropertyName);
            ImportantControl.SetValue(Grid.RowProperty, 1);
            
            Children.Add(ImportantControl);
        }

        protected override void AddControl()
        {
            base.AddControl();
            
            CreateImportantControl();
            // The marker goes in a new column appended after whatever columns the base already
            // created.
            ColumnDefinitions.Add(new ColumnDefinition{Width = GridLength.Auto});
            // Count - 1 is the index of the column just added: if the base made 3 columns, the
            // marker goes into column 3.
            ImportantControl.SetValue(Grid.ColumnProperty, ColumnDefinitions.Count - 1);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsImportant))
            {
                Control.TextColor =
                    IsImportant
                        ? AppStyles.ColorSet.RedColor
                        : AppStyles.ColorSet.LabelPrimaryDark;
            }
            else if (propertyName == nameof(Text))
            {
                // Null, empty or whitespace-only text sets IsFixedTitleWidth to false, and "Job"
                // sets it to true.
                IsFixedTitleWidth = !string.IsNullOrWhiteSpace(Text);
            }
        }
    }
}
