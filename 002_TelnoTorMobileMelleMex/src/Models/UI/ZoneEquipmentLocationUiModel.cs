/*
 * Extends an equipment location with a Selected flag that raises PropertyChanged only when its
 * value changes, so a list can bind to the selection.
 */
using TelnoTor.Mobile.BusinessObjects;
using System.ComponentModel;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    internal class ZoneEquipmentLocationUiModel : EquipmentLocation, INotifyPropertyChanged
    {
        private bool _selected;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Selected
        {
            get { return _selected; }

            set
            {
                if (value == _selected) return;
                _selected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }

        /// <summary>
        /// Called with the changed property name; does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
