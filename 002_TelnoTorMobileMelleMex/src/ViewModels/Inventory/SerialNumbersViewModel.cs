/*
 * Shows the serial numbers of one truck item, lets the user narrow them by a text search and, when
 * built as selectable, returns the tapped serial number to the previous screen. The constructor
 * points both SerialNumbers and InitialSerialNumbers at the item's own list. Search swaps in a new
 * filtered list built from InitialSerialNumbers, and ClearSearch points SerialNumbers back at the
 * full list. The item's display properties read straight through TruckItem, so its setter raises
 * change notices for all of them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TechPortal.Extensions;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Inventory
{
    internal class SerialNumbersViewModel : BaseViewModel
    {
        private readonly bool _selectable;
        public SerialNumbersViewModel(TruckItemModel model, bool selectable) : base(null)
        {
            TruckItem = model;
            // Both properties start as the same list reference; searching only assigns new lists
            // and never changes this source list.
            SerialNumbers = InitialSerialNumbers = model.SerialNumbers;
            _selectable = selectable;

            SelectSerialNumberCommand = GetThrottledCommand(x => SelectSerialNumber(x));
            SearchCommand = this.GetThrottledCommand<string>(query => Search(query));
            ClearSearchCommand = GetThrottledCommand(x => ClearSearch());
        }

        private TruckItemModel _truckItem;
        public TruckItemModel TruckItem
        {
            get => _truckItem;
            set
            {
                if (_truckItem == value)
                    return;
                _truckItem = value;
                // The pass-through properties below keep no state of their own, so each must be
                // re-announced whenever a different item is assigned.
                NotifyPropertyChanged(nameof(Item_No));
                NotifyPropertyChanged(nameof(QtySubtracted));
                NotifyPropertyChanged(nameof(Missing));
                NotifyPropertyChanged(nameof(QtyLbl));
                NotifyPropertyChanged(nameof(Descr));
                NotifyPropertyChanged(nameof(TruckItem));
            }
        }

        public string Item_No => TruckItem.Item_No;
        public bool QtySubtracted => TruckItem.QtySubtracted;
        public bool Missing => TruckItem.Missing;
        public string QtyLbl => TruckItem.QtyLbl;
        public string Descr => TruckItem.Descr;

        private List<string> _serialNumbers;
        public List<string> SerialNumbers
        {
            get => _serialNumbers;
            set
            {
                // List equality here is by reference, so any newly filtered list raises a notice
                // even if its contents match the old one.
                if (Equals(SerialNumbers, value)) return;
                _serialNumbers = value;
                NotifyPropertyChanged();
            }
        }

        #region Search
        private List<string> _initialSerialNumbers;
        public List<string> InitialSerialNumbers
        {
            get => _initialSerialNumbers;
            set
            {
                if (Equals(InitialSerialNumbers, value)) return;
                _initialSerialNumbers = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Commands

        public ICommand SelectSerialNumberCommand { get; }
        public ICommand ClearSearchCommand { get; }
        public ICommand SearchCommand { get; }

        #endregion

        #region Commands Actions

        private void SelectSerialNumber(object obj)
        {
            // When not selectable, taps are ignored and the screen stays open.
            if (_selectable)
            {
                Back(ActionTitleConsts.SerialNumbers.Text, obj);
            }
        }

        private void Search(string query)
        {
            // A blank or whitespace-only query leaves the current results as they are instead of
            // showing the full list; ClearSearch handles that reset.
            if (string.IsNullOrWhiteSpace(query)) return;
            // Keeps, in original order, the entries for which CaseIgnoreContains(query) holds.
            SerialNumbers = InitialSerialNumbers.Where(x => x.CaseIgnoreContains(query)).ToList();
        }

        private void ClearSearch()
        {
            SerialNumbers = InitialSerialNumbers;
        }

        #endregion
    }
}
