/*
 * Holds a theme entry for a selectable list; Selected and Name raise PropertyChanged only when the
 * new value differs, with names compared ordinally.
 */
using TelnoTor.Mobile.MelleMex.Models.Base;
using System;
using System.ComponentModel;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    internal class Theme : ISelectableUiModel, INamedModel, INotifyPropertyChanged
    {
        private bool _selected;
        private string _name;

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

        public string Name
        {
            get { return _name; }

            set
            {
                if (String.Equals(value, _name, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Goes through the Name setter, but no listener exists yet, so the event fires to nobody.
        /// </summary>
        public Theme(string name)
        {
            Name = name;
        }

        /// <summary>
        /// A false selected argument changes nothing, since the field already starts false.
        /// </summary>
        public Theme(string name, bool selected)
        {
            Selected = selected;
            Name = name;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
