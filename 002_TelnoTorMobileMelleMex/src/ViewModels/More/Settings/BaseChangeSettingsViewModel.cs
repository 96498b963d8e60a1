/*
 * Shared logic for settings screens that pick one named item from a list and confirm the change in
 * a dialog. A subclass's Init fills Items and SelectedItem, and the base Init then records the
 * selected item's index as the baseline. A user pick flips the Selected flags, replaces
 * SelectedItem and calls ApplyChanges. Subclasses route ApplyChanges through EnsureApplyChanges,
 * which either keeps the pick as the new baseline or rolls back to the old one.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using Xamarin.Forms.Internals;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More.Settings
{
    internal abstract class BaseChangeSettingsViewModel<TItem> : MoreStateBaseViewModel, IItemSelectableViewModel<TItem>
        where TItem : class, ISelectableUiModel, INamedModel
    {
        ObservableCollection<TItem> _items;
        public ObservableCollection<TItem> Items
        {
            get { return _items; }
            set
            {
                if (Equals(Items, value))
                {
                    return;
                }
                _items = value;
                NotifyPropertyChanged(nameof(Items));
            }
        }

        TItem _selectedItem;
        public TItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (Equals(_selectedItem, value))
                {
                    return;
                }
                _selectedItem = value;
                NotifyPropertyChanged(nameof(SelectedItem));
            }
        }
        protected abstract string ConfirmationText { get; }

        int _originalSelectedItemIndex;

        /// <summary>
        /// Init is virtual and runs inside this constructor, so overrides must set SelectedItem and
        /// Items before calling base.Init, because SavePreviousSelectedItem reads both.
        /// </summary>
        public BaseChangeSettingsViewModel()
        {
            Init();
        }

        public virtual void UpdateSelectedItem(object selected)
        {
            var selectedItem = UpdateSelectedItemInternal(selected);
            // Items are compared by Name rather than by reference, so picking the entry that is
            // already selected stops here without showing a dialog.
            if (string.Equals(SelectedItem.Name, selectedItem?.Name))
            {
                return;
            }
            SelectedItem = selectedItem;
            ApplyChanges();
        }

        TItem UpdateSelectedItemInternal(object selected)
        {
            // An argument that is not a TItem yields null and leaves every Selected flag as it
            // was.
            if (!(selected is TItem selectedItem))
            {
                return default;
            }

            Items.ForEach(x => x.Selected = false);
            selectedItem.Selected = true;
            return selectedItem;
        }

        protected virtual void Init()
        {
            SavePreviousSelectedItem();
        }

        protected virtual async Task<bool> EnsureApplyChanges()
        {
            // Example: with Items Light and Dark and Light saved at index 0, picking Dark and
            // confirming stores index 1, while cancelling puts Light back as SelectedItem and
            // restores its flag.
            bool confirmed = await PopupService.ShowDialog(ConfirmationText, Texts.ButtonChange, Texts.ButtonCancel);

            if (!confirmed)
            {
                // On cancel the item saved at Init or at the last confirmed change is restored; if it
                // was not found the index is -1 and ElementAtOrDefault gives null.
                SelectedItem = Items.ElementAtOrDefault(_originalSelectedItemIndex);
                UpdateSelectedItemInternal(SelectedItem);
            }
            else
            {
                SavePreviousSelectedItem();
            }

            return confirmed;
        }

        protected virtual Task ApplyChanges() => Task.CompletedTask;

        void SavePreviousSelectedItem()
        {
            var index = Items.IndexOf(x => string.Equals(x.Name, SelectedItem.Name));
            _originalSelectedItemIndex = index;
        }
    }
}
