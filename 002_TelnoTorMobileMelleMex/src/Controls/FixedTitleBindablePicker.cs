/*
 * Puts a MultilineTextPicker in as the Control of the titled row and binds it to this control's
 * own properties. ItemsSource and Placeholder flow down to the picker, while SelectedItem flows
 * both ways, so a choice made in the picker reaches whatever this control's SelectedItem is bound
 * to. The picker also follows this control's IsEnabled, which the ViewStatus mapping sets.
 */
using System;
using System.Collections;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled picker: the title, then a multi-line picker bound to ItemsSource and SelectedItem.
    /// Placeholder shows while nothing is picked.
    /// </summary>
    public class FixedTitleBindablePicker : FixedTitleControlBase<MultilineTextPicker>
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(FixedTitleBindablePicker), null, BindingMode.OneWay);

        /// <summary>
        /// TwoWay by default, like the picker's own binding to it below.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(FixedTitleBindablePicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(FixedTitleBindablePicker), null, BindingMode.OneWay);

        /// <summary>
        /// Defaults to true and is handed to the picker unchanged; what it allows is up to
        /// MultilineTextPicker.
        /// </summary>
        public static readonly BindableProperty IsFreeEntryEnabledProperty =
            BindableProperty.Create(nameof(IsFreeEntryEnabled), typeof(bool), typeof(FixedTitleBindablePicker), true, BindingMode.OneWay);

        /// <summary>
        /// Handed to the picker unchanged.
        /// </summary>
        public static readonly BindableProperty ShowItemsCommandProperty =
            BindableProperty.Create(nameof(ShowItemsCommand), typeof(ICommand), typeof(FixedTitleBindablePicker), null, BindingMode.OneWay);

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set
            {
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
                if (Equals(SelectedItem, value)) return;
                SetValue(SelectedItemProperty, value);
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set
            {
                if (string.Equals(Placeholder, value, StringComparison.Ordinal)) return;
                SetValue(PlaceholderProperty, value);
                OnPropertyChanged(nameof(Placeholder));
            }
        }

        public bool IsFreeEntryEnabled
        {
            get => (bool)GetValue(IsFreeEntryEnabledProperty);
            set
            {
                if (IsFreeEntryEnabled == value) return;
                SetValue(IsFreeEntryEnabledProperty, value);
                OnPropertyChanged(nameof(IsFreeEntryEnabled));
            }
        }

        public ICommand ShowItemsCommand
        {
            get => (ICommand)GetValue(ShowItemsCommandProperty);
            set
            {
                if (Equals(ShowItemsCommand, value)) return;
                SetValue(ShowItemsCommandProperty, value);
                OnPropertyChanged(nameof(ShowItemsCommand));
            }
        }

        /// <summary>
        /// How each item is shown in the picker; passed straight to it.
        /// </summary>
        public BindingBase ItemDisplayBinding
        {
            // Not a bindable property: it reads and writes Control directly, so it needs Control
            // to exist and cannot be the target of a binding.
            get => Control.ItemDisplayBinding;
            set => Control.ItemDisplayBinding = value;
        }

        protected override void CreateControl()
        {
            // The picker's binding context is this control, so each binding below reads a property
            // of this control rather than one of the page.
            Control = new MultilineTextPicker
            {
                BindingContext = this
            };
            Control.SetStyleWithClass(StyleKeys.FixedTitleBindablePickerControlStyle);

            Control.SetBinding(Picker.ItemsSourceProperty, nameof(ItemsSource));
            Control.SetBinding(Picker.SelectedItemProperty, nameof(SelectedItem), BindingMode.TwoWay);
            // Placeholder becomes the picker's Title.
            Control.SetBinding(Picker.TitleProperty, nameof(Placeholder));
            Control.SetBinding(MultilineTextPicker.IsFreeEntryEnabledProperty, nameof(IsFreeEntryEnabled));
            Control.SetBinding(MultilineTextPicker.ShowItemsCommandProperty, nameof(ShowItemsCommand));
            // Ties the picker to this control's IsEnabled, so a ViewStatus that disables the row
            // also disables the picker.
            Control.SetBinding(IsEnabledProperty, nameof(IsEnabled));
        }
    }
}
