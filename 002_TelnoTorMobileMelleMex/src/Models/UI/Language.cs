/*
 * Holds a language entry for a selectable list, whose Selected and Name setters raise
 * PropertyChanged only on an actual change.
 */
using TelnoTor.Mobile.MelleMex.Models.Base;
using System;
using System.ComponentModel;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    internal class Language : ISelectableUiModel, INamedModel, INotifyPropertyChanged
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
        /// Sets Name through its setter; no handler can be attached during construction, so no
        /// event is seen.
        /// </summary>
        public Language(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Selected is assigned before Name; with false the setter returns early, because the field
        /// already defaults to false.
        /// </summary>
        public Language(string name, bool selected)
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
