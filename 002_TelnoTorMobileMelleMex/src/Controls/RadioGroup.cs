/*
 * Shows a row of RadioButton controls in a Grid, one per string in Items, and keeps checked the
 * one whose text matches SelectedItem. SetButtons is the one place buttons are built: it clears
 * the grid and the Buttons list, creates a button per item in column order, copies any group
 * colours that were explicitly set, checks the match and hooks Clicked to SelectButton. A click
 * goes through SelectButton, which writes SelectedItem. The SelectedItem and SelectedIndex setters
 * then update each other and rebuild the buttons, while bound changes enter through the
 * ItemsChanged and SelectedItemChange callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Models.UI;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    class RadioGroup : Grid
    {
        /// <summary>
        /// A change to Items through a binding or SetValue reaches ItemsChanged, which rebuilds the
        /// buttons; the default is an empty list, so a new group starts with no buttons.
        /// </summary>
        public static BindableProperty ItemsProperty = BindableProperty.Create("Items", typeof(IEnumerable<string>), typeof(RadioGroup), 
                    new List<string>(), propertyChanged: ItemsChanged, propertyChanging: null, defaultBindingMode: BindingMode.TwoWay, validateValue: null, coerceValue: null, defaultValueCreator: null);
        /// <summary>
        /// The four colour properties have no change callback, so a new colour only reaches buttons
        /// created by a later SetButtons call, not ones already shown.
        /// </summary>
        public Color CheckedBackgroundColor
        {
            get
            {
                return (Color)GetValue(CheckedBackgroundColorProperty);

            }
            set
            {
                if (CheckedBackgroundColor == value) return;
                SetValue(CheckedBackgroundColorProperty, value);
                OnPropertyChanged();

            }

        }
        public Color CheckedTextColor
        {
            get
            {
                return (Color)GetValue(CheckedTextColorProperty);

            }
            set
            {
                if (CheckedTextColor == value) return;
                SetValue(CheckedTextColorProperty, value);
                OnPropertyChanged();

            }

        }
        public Color ItemBackgroundColor
        {
            get
            {
                return (Color)GetValue(ItemBackgroundColorProperty);

            }
            set
            {
                if (ItemBackgroundColor == value) return;
                SetValue(ItemBackgroundColorProperty, value);
                OnPropertyChanged();

            }

        }
        public Color TextColor
        {
            get
            {
                return (Color)GetValue(TextColorProperty);

            }
            set
            {
                if (TextColor == value) return;
                SetValue(TextColorProperty, value);
                OnPropertyChanged();

            }

        }
        public IEnumerable<string> Items
        {
            get
            {
                return (IEnumerable<string>)GetValue(ItemsProperty);

            }
            set
            {
                // For a List<string> this compares references, so assigning a new list holding the
                // same strings still rebuilds the buttons.
                if (Equals(Items, value)) return;
                SetValue(ItemsProperty, value);
                SetButtons();
                OnPropertyChanged();

            }

        }
        /// <summary>
        /// A group starts with "N/A" selected, which checks no button unless an item has exactly
        /// that text.
        /// </summary>
        public static BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(string), typeof(RadioGroup), "N/A",
        propertyChanged: SelectedItemChange, defaultBindingMode: BindingMode.TwoWay, validateValue: null, coerceValue: null, defaultValueCreator: null, propertyChanging: null);
        /// <summary>
        /// One-way by default, so a binding on SelectedIndex carries the source value into the
        /// group but not the group's selection back out.
        /// </summary>
        public static BindableProperty SelectedIndexProperty = BindableProperty.Create("SelectedIndex", typeof(int), typeof(RadioGroup), -1,
        propertyChanged: null, defaultBindingMode: BindingMode.OneWay, validateValue: null, coerceValue: null, defaultValueCreator: null, propertyChanging: null);
        public static BindableProperty CheckedBackgroundColorProperty = BindableProperty.Create("CheckedBackgroundColor", typeof(Color), typeof(RadioGroup), null,
        propertyChanged: null, defaultBindingMode: BindingMode.TwoWay, validateValue: null, coerceValue: null, defaultValueCreator: null, propertyChanging: null);
        public static BindableProperty CheckedTextColorProperty = BindableProperty.Create("CheckedTextColor", typeof(Color), typeof(RadioGroup), null,
        propertyChanged: null, defaultBindingMode: BindingMode.TwoWay, validateValue: null, coerceValue: null, defaultValueCreator: null, propertyChanging: null);
        public static BindableProperty ItemBackgroundColorProperty = BindableProperty.Create("ItemBackgroundColor", typeof(Color), typeof(RadioGroup), null,
        propertyChanged: null, defaultBindingMode: BindingMode.TwoWay, validateValue: null, coerceValue: null, defaultValueCreator: null, propertyChanging: null);
        public static BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(RadioGroup), null,
        propertyChanged: null, defaultBindingMode: BindingMode.TwoWay, validateValue: null, coerceValue: null, defaultValueCreator: null, propertyChanging: null);
        public int SelectedIndex
        {
            get
            {
                return (int)GetValue(SelectedIndexProperty);

            }
            set
            {
                if (SelectedIndex == value) return;
                SetValue(SelectedIndexProperty, value);
                // The index maps to a string only when Items is a List<string> and the index is in
                // range. With ["A","B","C"] and index 1 the item becomes "B", and the SelectedItem
                // setter then finds index 1 again, which matches and stops. Otherwise SelectedItem
                // becomes an empty string.
                SelectedItem = SelectedIndex >= 0 && SelectedIndex < Items?.Count() && Items is List<string> itemList ? itemList[SelectedIndex] : string.Empty;
                SetButtons();
                OnPropertyChanged();

            }

        }
        public string SelectedItem
        {
            get
            {
                return (string)GetValue(SelectedItemProperty);
            }
            set
            {
                // This check ends the round trip with the SelectedIndex setter: the second pass
                // finds the same value and returns.
                if (string.Equals(SelectedItem, value, StringComparison.Ordinal))
                    return;
                SetValue(SelectedItemProperty, value);
                // IndexOf gives -1 for text not in the list, and Items that is not a List<string>
                // also yields -1.
                SelectedIndex = (GetValue(ItemsProperty) as List<string>)?.IndexOf(value) ?? -1;
                SetButtons();
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Runs for every change to SelectedItemProperty, including binding updates that skip the
        /// property setter; it only updates the checked state of the existing buttons and leaves
        /// SelectedIndex unchanged.
        /// </summary>
        private static void SelectedItemChange(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable as RadioGroup is RadioGroup RadioGroup)
            {
                foreach (RadioButton item in RadioGroup.Buttons)
                {
                    item.Checked = item.Text == (string)newValue;
                }
            }
        }
        private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Two empty collections mean no buttons either way, so the rebuild is skipped; any
            // other change rebuilds.
            if (oldValue is System.Collections.ICollection oldValueAsCollection &&
                   oldValueAsCollection.Count == 0 &&
                   newValue is System.Collections.ICollection newValueAsCollection &&
                   newValueAsCollection.Count == 0)
            {
                return;
            }

            if (bindable as RadioGroup is RadioGroup RadioGroup)
            {
                RadioGroup.SetButtons();
            }
        }

        /// <summary>
        /// Holds the buttons in the same order as Items; SetButtons replaces its contents.
        /// </summary>
        public List<RadioButton> Buttons = new List<RadioButton>();
        public RadioGroup()
        {
            ConfigureLayout();
            SetButtons();
        }
        /// <summary>
        /// Detaches SelectButton from each button still in the list when the group is finalised.
        /// </summary>
        ~RadioGroup()
        {
            foreach (RadioButton item in Buttons)
            {
                item.Clicked -= SelectButton;
            }
        }
        /// <summary>
        /// Three 55-unit columns; SetButtons places one item per column in row 0.
        /// </summary>
        private void ConfigureLayout()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = 55 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = 55 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = 55 });
        }
        private void SelectButton(object sender, object events)
        {
            var button = sender as RadioButton;
            // Read before the loop below clears every button, which would otherwise hide whether
            // the clicked button was already checked.
            var isChecked = button.Checked;
            foreach (RadioButton item in Buttons)
            {
                item.Checked = false;
            }

            // Looks two binding contexts up: the group's context must itself be a bindable object
            // whose own context is an InspectionRow.
            var context = (BindingContext as BindableObject)?.BindingContext as InspectionRow;

            if (context != null && context.IsOther)
            {
                // For an InspectionRow marked IsOther, clicking the already-checked button
                // unchecks it and empties the selection; in every other case the clicked button
                // becomes the only checked one.
                if (isChecked)
                {
                    SelectedItem = string.Empty;
                    return;
                }
            }
            button.Checked = true;
            SelectedItem = button.Text;
        }
        protected void SetButtons()
        {
            Children.Clear();
            Buttons.Clear();
            // Items is counted and indexed through LINQ, so any sequence works, not only lists.
            for (int i = 0; i < (Items?.Count() ?? 0); i++)
            {
                string item = Items.ElementAt(i);

                var radioButton = new RadioButton
                {
                    Text = item
                };

                // Colours set on the group replace the button style's; unset ones leave it.
                if (IsSet(CheckedBackgroundColorProperty)) radioButton.CheckedBackgroundColor = CheckedBackgroundColor;
                if (IsSet(CheckedTextColorProperty)) radioButton.CheckedTextColor = CheckedTextColor;
                if (IsSet(ItemBackgroundColorProperty)) radioButton.ItemBackgroundColor = ItemBackgroundColor;
                if (IsSet(TextColorProperty)) radioButton.TextColor = radioButton.UncheckedTextColor = TextColor;

                // Restores the checked state after a rebuild, so a selection set before Items
                // arrives shows once the matching button exists.
                if (radioButton.Text == SelectedItem)
                {
                    radioButton.Checked = true;
                }
                radioButton.Clicked += SelectButton;

                Buttons.Add(radioButton);

                // Places item i in column i of row 0, following the order of Items.
                Children.Add(radioButton, i, 0);
            }
        }

    }
}
