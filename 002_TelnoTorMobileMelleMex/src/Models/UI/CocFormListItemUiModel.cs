/*
 * Wraps a form list item with a three-state check value and tells bound views when that value or
 * the error visibility derived from it changes. Each setter also raises events for the computed
 * properties that depend on it, so views refresh IsErrorMessageVisible without tracking the
 * dependency themselves.
 */
using System;
using System.ComponentModel;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Models.UI {
    public class CocFormListItemUiModel: CocFormListItemModel, INotifyPropertyChanged {
        private bool? _isChecked;
        public bool? IsChecked {
            get => _isChecked;
            set {
                // Equals copes with null on either side, so setting null over null raises no
                // events.
                if (Equals(IsChecked, value)) return;
                _isChecked = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IsRequiredAndNotChecked)));
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IsErrorMessageVisible)));
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IsChecked)));
            }
        }
        /// <summary>
        /// Null means unanswered; false counts as an answer, so a required item set to false is not
        /// flagged.
        /// </summary>
        public bool IsRequiredAndNotChecked => IsRequired && IsChecked == null;

        public bool IsErrorMessageVisible => IsRequiredAndNotChecked && IsErrorCanBeShown;

        private bool _isErrorCanBeShown;
        public bool IsErrorCanBeShown {
            get => _isErrorCanBeShown;
            set {
                if (_isErrorCanBeShown == value) return;
                _isErrorCanBeShown = value;
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IsErrorMessageVisible)));
                RaisePropertyChanged(new PropertyChangedEventArgs(nameof(IsErrorCanBeShown)));
            }
        }
        public CocFormListItemUiModel() {
        }

        /// <summary>
        /// The field target puts NonSerialized on the event's backing field, keeping subscribers
        /// out of serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs) {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
