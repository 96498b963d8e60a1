/*
 * Presents one protective-equipment group for binding: the group id, name, free-text custom items
 * and a collection of equipment item models, each kept in its own field and announced through
 * PropertyChanged on change. IsChecked is derived: the group counts as filled when custom text is
 * present or any item is checked, and replacing CustomItems or Items announces it. Equality
 * compares the scalar fields, the item collections through CollectionHelper.CompareTo, and the
 * derived IsChecked.
 */
using TelnoTor.Mobile.BusinessObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Collections;
using TelnoTor.Mobile.MelleMex.Helpers;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    public class JhaFormProtectiveEquipmentModel : JhaFormProtectiveEquipment, IEquatable<JhaFormProtectiveEquipmentModel>, INotifyPropertyChanged
    {
        /// <summary>
        /// These fields back properties that hide the inherited ones with new; this class never
        /// reads or writes the base values, so code using the base type sees separate storage.
        /// </summary>
        private int _groupId;

        private string _groupName;

        private string _customItems;

        private ObservableCollectionEx<JhaFormEquipmentItemUiModel> _items;

        public event PropertyChangedEventHandler PropertyChanged;

        public new int GroupId
        {
            get
            {
                return _groupId;
            }

            set
            {
                if (_groupId == value) return;
                _groupId = value;
                OnPropertyChanged(nameof(GroupId));
            }
        }

        public new string GroupName
        {
            get
            {
                return _groupName;
            }

            set
            {
                if (string.Equals(_groupName, value, StringComparison.Ordinal)) return;
                _groupName = value;
                OnPropertyChanged(nameof(GroupName));
            }
        }

        public new string CustomItems
        {
            get
            {
                return _customItems;
            }

            set
            {
                if (String.Equals(_customItems, value, StringComparison.Ordinal)) return;
                _customItems = value;
                // IsChecked reads CustomItems, so it is announced together with it.
                OnPropertyChanged(nameof(IsChecked));
                OnPropertyChanged(nameof(CustomItems));
            }
        }

        public new ObservableCollectionEx<JhaFormEquipmentItemUiModel> Items
        {
            get
            {
                return _items;
            }

            set
            {
                // This is the static object.Equals, so assigning the same instance again, or null
                // over null, raises nothing.
                if (Equals(Items, value)) return;
                _items = value;
                // Only swapping the whole collection announces IsChecked; toggling Checked on an
                // item already in it raises no notification from this model.
                OnPropertyChanged(nameof(IsChecked));
                OnPropertyChanged(nameof(Items));
            }
        }

        public bool IsChecked
        {
            get
            {
                // Any non-whitespace custom text marks the group as checked whatever the items
                // say; with blank text the items decide, and a null collection means unchecked.
                // Example: CustomItems "  " with items [false, true] gives true via the item.
                if (string.IsNullOrWhiteSpace(CustomItems))
                {
                    if (Items != null)
                    {
                        return Items.Any(x => x.Checked);
                    }

                    return false;
                }

                return true;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is JhaFormProtectiveEquipmentModel)
            {
                return Equals((JhaFormProtectiveEquipmentModel)obj);
            }

            return base.Equals(obj);
        }

        public static bool operator ==(JhaFormProtectiveEquipmentModel first, JhaFormProtectiveEquipmentModel second)
        {
            if ((object)first == null)
            {
                return (object)second == null;
            }

            return first.Equals(second);
        }

        public static bool operator !=(JhaFormProtectiveEquipmentModel first, JhaFormProtectiveEquipmentModel second)
        {
            return !(first == second);
        }

        public bool Equals(JhaFormProtectiveEquipmentModel other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // GroupName and CustomItems use the static object.Equals, which treats two nulls as
            // equal and otherwise compares the strings by value.
            return GroupId.Equals(other.GroupId)
                && Equals(GroupName, other.GroupName)
                && Equals(CustomItems, other.CustomItems)
                && CollectionHelper.CompareTo(Items, other.Items)
                && IsChecked.Equals(other.IsChecked);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 47;
                hash = (hash * 53) ^ GroupId.GetHashCode();
                if (GroupName != null) hash = (hash * 53) ^ EqualityComparer<string>.Default.GetHashCode(GroupName);
                if (CustomItems != null) hash = (hash * 53) ^ EqualityComparer<string>.Default.GetHashCode(CustomItems);
                // The collection is hashed through its own GetHashCode by way of the default
                // comparer; a null collection is skipped.
                if (Items != null) hash = (hash * 53) ^ EqualityComparer<ObservableCollectionEx<JhaFormEquipmentItemUiModel>>.Default.GetHashCode(Items);
                hash = (hash * 53) ^ IsChecked.GetHashCode();
                return hash;
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
