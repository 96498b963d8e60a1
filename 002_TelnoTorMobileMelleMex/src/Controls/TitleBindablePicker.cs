/*
 * Lays out a title beside a picker whose items and selection are exposed as bindable ItemsSource
 * and SelectedItem. The constructor creates the picker with the wrapper as binding context, binds
 * it by property name, and adds it to Children. The picker stretches to fill the remaining width
 * of the row. Because SelectedItem is bound two-way, a choice made in the picker is written back
 * through the wrapper to its binding source.
 */
using System.Collections;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Title and picker side by side in one row, bound to ItemsSource and SelectedItem.
    /// </summary>
    internal class TitleBindablePicker : TitleView<ExtendedPicker>
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(TitleBindablePicker), null, BindingMode.OneWay);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(TitleBindablePicker), null, BindingMode.TwoWay);

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set
            {
                // Lists compare with Equals, which for most list types is reference equality.
                // Assigning a new list with the same contents still updates the picker, while
                // changing items inside the same list does not pass through here.
                if (Equals(ItemsSource, value)) return;
                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set
            {
                // Selecting the item that is already selected is ignored, so no extra notification
                // is raised.
                if (Equals(SelectedItem, value)) return;
                SetValue(SelectedItemProperty, value);
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public TitleBindablePicker()
        {
            Control = new ExtendedPicker
            {
                BindingContext = this,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Control.SetBinding(Picker.ItemsSourceProperty, nameof(ItemsSource));
            // Two-way, so the user's pick sets SelectedItem and a SelectedItem set from the
            // binding source selects that item in the picker.
            Control.SetBinding(Picker.SelectedItemProperty, nameof(SelectedItem), BindingMode.TwoWay);

            Children.Add(Control);
        }
    }
}
