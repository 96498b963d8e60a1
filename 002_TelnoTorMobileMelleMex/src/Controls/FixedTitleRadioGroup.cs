/*
 * Wraps a RadioGroup in a titled grid and exposes its items, selection and colors as bindable
 * properties. The inner RadioGroup binds back to these properties by name. CreateControl makes
 * this control the group's binding context, so two-way selection bindings carry values between the
 * inner group and whatever binds to this control. Setting IsEditableTitle swaps the fixed title
 * label for an ExtendedEntry, created on first use, whose text is bound to EditableTitleText. When
 * the binding context is an InspectionRow, changes to SelectedItem and IsNAVisible clear the
 * editable title text or cut down the item list according to the row's flags.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Builds on FixedTitleControlBase's grid and title handling, overriding AddColumns,
    /// CreateTitleControl and CreateControl to lay out a title and a radio group.
    /// </summary>
    class FixedTitleRadioGroup : FixedTitleControlBase<RadioGroup>
    {
        /// <summary>
        /// Backing field for EditableTitle; null until ChangeEditableTitle creates the entry or a
        /// caller assigns EditableTitle.
        /// </summary>
        private ExtendedEntry nfx;

        #region Properties
        /// <summary>
        /// Each property wrapper below returns early when the value is unchanged, then writes it
        /// with SetValue and raises PropertyChanged by name.
        /// </summary>
        public Color CheckedBackgroundColor
        {
            get => (Color)GetValue(CheckedBackgroundColorProperty);
            set
            {
                if (CheckedBackgroundColor == value) return;
                SetValue(CheckedBackgroundColorProperty, value);
                OnPropertyChanged(nameof(CheckedBackgroundColor));
            }
        }

        public string EditableTitleText
        {
            get => (string)GetValue(EditableTitleTextProperty);
            set
            {
                if (string.Equals(EditableTitleText, value)) return;
                SetValue(EditableTitleTextProperty, value);
                OnPropertyChanged(nameof(EditableTitleText));
            }
        }

        public string EditableTitlePlaceholder
        {
            get => (string)GetValue(EditableTitlePlaceholderProperty);
            set
            {
                if (string.Equals(EditableTitlePlaceholder, value)) return;
                SetValue(EditableTitlePlaceholderProperty, value);
                OnPropertyChanged(nameof(EditableTitlePlaceholder));
            }
        }

        public bool IsEditableTitle
        {
            get => (bool)GetValue(IsEditableTitleProperty);
            set
            {
                if (IsEditableTitle == value) return;
                SetValue(IsEditableTitleProperty, value);
                OnPropertyChanged(nameof(IsEditableTitle));
            }
        }

        public Color CheckedTextColor
        {
            get => (Color)GetValue(CheckedTextColorProperty);
            set
            {
                if (CheckedTextColor == value) return;
                SetValue(CheckedTextColorProperty, value);
                OnPropertyChanged(nameof(CheckedTextColor));
            }
        }

        public Color ItemBackgroundColor
        {
            get => (Color)GetValue(ItemBackgroundColorProperty);
            set
            {
                if (ItemBackgroundColor == value) return;
                SetValue(ItemBackgroundColorProperty, value);
                OnPropertyChanged(nameof(ItemBackgroundColor));
            }
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set
            {
                if (TextColor == value) return;
                SetValue(TextColorProperty, value);
                OnPropertyChanged(nameof(TextColor));
            }
        }

        /// <summary>
        /// Equals here is object.Equals, which for a List is reference equality, so assigning a new
        /// list with the same strings still replaces the value and updates the bound RadioGroup.
        /// </summary>
        public IEnumerable<string> Items
        {
            get => (IEnumerable<string>)GetValue(ItemsProperty);
            set
            {
                if (Equals(Items, value)) return;
                SetValue(ItemsProperty, value);
                OnPropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Defaults to -1 and is bound two-way to the RadioGroup's SelectedIndex, so a pick made in
        /// the group writes back here and to any outer binding.
        /// </summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set
            {
                if (SelectedIndex == value) return;
                SetValue(SelectedIndexProperty, value);
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }

        /// <summary>
        /// A stored change runs SelectedItemPropertyChanged, which may clear EditableTitleText.
        /// </summary>
        public string SelectedItem
        {
            get => (string)GetValue(SelectedItemProperty);
            set
            {
                if (string.Equals(SelectedItem, value)) return;
                SetValue(SelectedItemProperty, value);
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Defaults to true; setting it to false can replace Items through IsNAVisibleChanged.
        /// </summary>
        public bool IsNAVisible
        {
            get => (bool)GetValue(IsNAVisibleProperty);
            set
            {
                if (IsNAVisible == value) return;
                SetValue(IsNAVisibleProperty, value);
                OnPropertyChanged(nameof(IsNAVisible));
            }
        }

        /// <summary>
        /// Plain CLR property, not bindable; keeping the entry here lets ChangeEditableTitle reuse
        /// one instance across toggles instead of adding a new grid child each time.
        /// </summary>
        public ExtendedEntry EditableTitle
        {
            get => nfx;
            set
            {
                if (Equals(nfx, value)) return;
                nfx = value;
                OnPropertyChanged(nameof(EditableTitle));
            }
        }
        #endregion

        #region Binding Properties
        /// <summary>
        /// A reference-type default is created once and shared by every instance that never sets
        /// Items.
        /// </summary>
        public static BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IEnumerable<string>), typeof(FixedTitleRadioGroup), new List<string>(), BindingMode.OneWay);

        public static BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(string), typeof(FixedTitleRadioGroup), string.Empty, BindingMode.TwoWay, propertyChanged:SelectedItemPropertyChanged);

        public static BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(FixedTitleRadioGroup), -1, BindingMode.TwoWay);

        public static BindableProperty CheckedBackgroundColorProperty =
            BindableProperty.Create(nameof(CheckedBackgroundColor), typeof(Color), typeof(FixedTitleRadioGroup), null, BindingMode.OneWay);

        public static BindableProperty CheckedTextColorProperty =
            BindableProperty.Create(nameof(CheckedTextColor), typeof(Color), typeof(FixedTitleRadioGroup), null, BindingMode.OneWay);

        public static BindableProperty ItemBackgroundColorProperty =
            BindableProperty.Create(nameof(ItemBackgroundColor), typeof(Color), typeof(FixedTitleRadioGroup), null, BindingMode.OneWay);

        public static BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(FixedTitleRadioGroup), null, BindingMode.OneWay);

        public static BindableProperty IsEditableTitleProperty =
            BindableProperty.Create(nameof(IsEditableTitle), typeof(bool), typeof(FixedTitleRadioGroup), false, BindingMode.OneWay, propertyChanged: IsEditableTitleChanged);

        public static BindableProperty EditableTitlePlaceholderProperty =
            BindableProperty.Create(nameof(EditableTitlePlaceholder), typeof(string), typeof(FixedTitleRadioGroup), string.Empty, BindingMode.TwoWay);

        public static BindableProperty EditableTitleTextProperty =
            BindableProperty.Create(nameof(EditableTitleText), typeof(string), typeof(FixedTitleRadioGroup), string.Empty, BindingMode.TwoWay);

        public static BindableProperty IsNAVisibleProperty =
            BindableProperty.Create(nameof(IsNAVisible), typeof(bool), typeof(FixedTitleRadioGroup), true, BindingMode.OneTime, propertyChanged: IsNAVisibleChanged);
        #endregion

        #region Methods
        /// <summary>
        /// The Star column takes the remaining width and the Auto column sizes to its content.
        /// </summary>
        protected override void AddColumns()
        {
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        }

        /// <summary>
        /// Hides the fixed label at creation when IsEditableTitle is already true, matching what
        /// ChangeEditableTitle would do.
        /// </summary>
        protected override void CreateTitleControl()
        {
            base.CreateTitleControl();
            TitleControl.SetStyleWithClass(StyleKeys.FixedTitleSwitchControlTitleStyle);
            TitleControl.IsVisible = !IsEditableTitle;
        }

        /// <summary>
        /// With BindingContext set to this, every name-based binding below resolves against this
        /// control's own bindable properties rather than the page's context.
        /// </summary>
        protected override void CreateControl()
        {
            this.Control = new RadioGroup {
                BindingContext = this,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };

            Control.VerticalOptions = LayoutOptions.Center;
            // Both selection bindings are two-way, so a user's choice in the group flows back
            // through this control's SelectedIndex and SelectedItem to outer bindings.
            Control.SetBinding(RadioGroup.SelectedIndexProperty, nameof(SelectedIndex), BindingMode.TwoWay);
            Control.SetBinding(RadioGroup.SelectedItemProperty, nameof(SelectedItem), BindingMode.TwoWay);
            Control.SetBinding(RadioGroup.ItemsProperty, nameof(Items));
            Control.SetBinding(RadioGroup.ItemBackgroundColorProperty, "BackgroundColor");

            Control.SetBinding(RadioGroup.CheckedTextColorProperty, nameof(CheckedTextColor));
            Control.SetBinding(RadioGroup.ItemBackgroundColorProperty, nameof(ItemBackgroundColor));
            Control.SetBinding(RadioGroup.CheckedBackgroundColorProperty, nameof(CheckedBackgroundColor));
        }

        private void ChangeEditableTitle()
        {
            // The entry is built only on the first switch to editable; later toggles only flip
            // visibility between it and TitleControl.
            if (IsEditableTitle)
            {
                if (EditableTitle == null)
                {
                    // Width comes from the base class's SetTitleWidth, sized by IsFixedTitleWidth.
                    EditableTitle = new ExtendedEntry
                    {
                        BindingContext = this,
                        Placeholder = Texts.TimeOffTypeOther,
                        WidthRequest = SetTitleWidth(IsFixedTitleWidth)
                    };
                    EditableTitle.SetStyleWithClass(StyleKeys.FixedTitleEntryButtonControlStyle);

                    // Entry.Text binds two-way by default, so typing updates EditableTitleText,
                    // and clearing EditableTitleText empties the entry.
                    EditableTitle.SetBinding(Entry.TextProperty, nameof(EditableTitleText));

                    // Placed in row 1 of column 0, the star-width column from AddColumns.
                    Grid.SetRow(EditableTitle, 1);
                    Grid.SetColumn(EditableTitle, 0);
                    Children.Add(EditableTitle);
                }

                EditableTitle.IsVisible = true;

                TitleControl.IsVisible = false;
            }
            else
            {
                // Reached through IsEditableTitleChanged, EditableTitle is non-null here unless a
                // caller set it to null: the property defaults to false, so it must first change
                // to true, which creates the entry.
                EditableTitle.IsVisible = false;

                TitleControl.IsVisible = true;
            }
        }

        private static void IsEditableTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Static callback shared by all instances; the cast recovers the instance, and any
            // other bindable type is ignored.
            var control = bindable as FixedTitleRadioGroup;

            control?.ChangeEditableTitle();
        }

        private static void SelectedItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as FixedTitleRadioGroup;

            if (control != null)
            {
                // Reads flags from the row model this control is bound to; any other binding
                // context leaves the title text untouched.
                var InspectionRow = control.BindingContext as Models.UI.InspectionRow;
                if (InspectionRow != null)
                {
                    // For a row with IsOther and IsUnchecked both true, each selection change
                    // empties the free-text title, which also empties the bound entry.
                    if (InspectionRow.IsOther && InspectionRow.IsUnchecked)
                        control.EditableTitleText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Because the property is OneTime with a default of true, this callback is expected to
        /// matter when a value of false is applied.
        /// </summary>
        private static void IsNAVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if(bindable is FixedTitleRadioGroup control)
            {
                // Acts only when the new value is false; a change back to true leaves Items as
                // they are.
                if (!(bool)newValue)
                {
                    var InspectionRow = control.BindingContext as Models.UI.InspectionRow;

                    if (InspectionRow != null)
                    {
                        // For an IsOther row the list becomes exactly two entries, the pass and
                        // fail texts, replacing whatever Items held; the Items setter then pushes
                        // the new list to the RadioGroup through its binding.
                        if (InspectionRow.IsOther)
                            control.Items = new List<string> { Texts.ButtonPassUpperCase, Texts.ButtonFailUpperCase };
                    }
                }
            }
        }
        #endregion
    }
}
