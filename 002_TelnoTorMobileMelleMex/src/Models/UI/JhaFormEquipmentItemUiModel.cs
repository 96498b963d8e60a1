/*
 * Wraps the equipment item business object for data binding: each hidden property forwards to the
 * base value and raises PropertyChanged only when the value actually changes. Two computed flags,
 * IsRequiredAndNotChecked and IsErrorMessageVisible, are derived from IsRequired, Checked and
 * IsErrorCanBeShown. The setters of those inputs therefore also announce the flags that depend on
 * them. Value equality and hashing cover the six forwarded fields but leave out IsErrorCanBeShown.
 */
using TelnoTor.Mobile.BusinessObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    public class JhaFormEquipmentItemUiModel : JhaFormEquipmentItem, IEquatable<JhaFormEquipmentItemUiModel>, INotifyPropertyChanged
    {
        /// <summary>
        /// Exists only in this model and only controls whether a missing required check is
        /// displayed. Equals and GetHashCode ignore it.
        /// </summary>
        private bool _isErrorCanBeShown;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The new modifier hides the base member rather than overriding it, so writes made through
        /// a reference typed as the base item raise no notifications.
        /// </summary>
        public new int Id
        {
            get
            {
                return base.Id;
            }

            set
            {
                if (Id == value) return;
                base.Id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public new string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                // Ordinal comparison treats null as equal only to null, so setting null over null
                // raises nothing.
                if (String.Equals(Name, value, StringComparison.Ordinal)) return;
                base.Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public new bool Checked
        {
            get
            {
                return base.Checked;
            }

            set
            {
                if (Checked == value) return;
                base.Checked = value;
                // Dependent flags are announced before Checked itself. Example: with IsRequired
                // and IsErrorCanBeShown both true, setting Checked from false to true turns
                // IsErrorMessageVisible from true to false.
                OnPropertyChanged(nameof(IsRequiredAndNotChecked));
                OnPropertyChanged(nameof(IsErrorMessageVisible));
                OnPropertyChanged(nameof(Checked));
            }
        }

        public new bool IsRequired
        {
            get
            {
                return base.IsRequired;
            }

            set
            {
                if (IsRequired == value) return;
                base.IsRequired = value;
                // Changing IsRequired can flip both computed flags, so both are announced, then
                // IsRequired itself.
                OnPropertyChanged(nameof(IsRequiredAndNotChecked));
                OnPropertyChanged(nameof(IsErrorMessageVisible));
                OnPropertyChanged(nameof(IsRequired));
            }
        }

        public new double SeqNo
        {
            get
            {
                return base.SeqNo;
            }

            set
            {
                if (SeqNo == value) return;
                base.SeqNo = value;
                OnPropertyChanged(nameof(SeqNo));
            }
        }

        public new int GroupId
        {
            get
            {
                return base.GroupId;
            }

            set
            {
                if (GroupId == value) return;
                base.GroupId = value;
                OnPropertyChanged(nameof(GroupId));
            }
        }

        public bool IsRequiredAndNotChecked => IsRequired && !Checked;

        /// <summary>
        /// True only when all three hold: the item is required, it is unchecked, and
        /// IsErrorCanBeShown is switched on.
        /// </summary>
        public bool IsErrorMessageVisible => IsRequiredAndNotChecked && IsErrorCanBeShown;

        public bool IsErrorCanBeShown
        {
            get
            {
                return _isErrorCanBeShown;
            }

            set
            {
                if (_isErrorCanBeShown == value) return;
                _isErrorCanBeShown = value;
                // IsRequiredAndNotChecked does not depend on this field, so only the visibility
                // flag is re-announced.
                OnPropertyChanged(nameof(IsErrorMessageVisible));
                OnPropertyChanged(nameof(IsErrorCanBeShown));
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is JhaFormEquipmentItemUiModel)
            {
                return Equals((JhaFormEquipmentItemUiModel)obj);
            }

            // Objects of any other type are left to the base item's comparison.
            return base.Equals(obj);
        }

        public static bool operator ==(JhaFormEquipmentItemUiModel first, JhaFormEquipmentItemUiModel second)
        {
            // The cast to object avoids calling this operator again. Two nulls compare equal, and
            // a single null compares unequal.
            if ((object)first == null)
            {
                return (object)second == null;
            }

            return first.Equals(second);
        }

        public static bool operator !=(JhaFormEquipmentItemUiModel first, JhaFormEquipmentItemUiModel second)
        {
            return !(first == second);
        }

        public bool Equals(JhaFormEquipmentItemUiModel other)
        {
            // This goes through the overloaded operator. For a non-null other it reaches
            // other.Equals(null), which returns false, so the recursion ends.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Items match on Id, name, checked state, requirement, order and group, as in
            // GetHashCode.
            return Id.Equals(other.Id)
                && Equals(Name, other.Name)
                && Checked.Equals(other.Checked)
                && IsRequired.Equals(other.IsRequired)
                && SeqNo.Equals(other.SeqNo)
                && GroupId.Equals(other.GroupId);
        }

        public override int GetHashCode()
        {
            // Overflow in the multiplications wraps instead of throwing.
            unchecked
            {
                int hash = 47;
                hash = (hash * 53) ^ Id.GetHashCode();
                // A null Name skips this step. Equal items both have a null Name, so their hashes
                // still match.
                if (Name != null) hash = (hash * 53) ^ EqualityComparer<string>.Default.GetHashCode(Name);
                hash = (hash * 53) ^ Checked.GetHashCode();
                hash = (hash * 53) ^ IsRequired.GetHashCode();
                hash = (hash * 53) ^ SeqNo.GetHashCode();
                hash = (hash * 53) ^ GroupId.GetHashCode();
                return hash;
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscriber the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
