/*
 * Declares a selection update from an untyped object, plus a generic form that exposes a settable
 * observable collection whose items must implement ISelectableUiModel.
 */
using System.Collections.ObjectModel;
using TelnoTor.Mobile.MelleMex.Models.Base;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Base
{
    internal interface IItemSelectableViewModel
    {
        void UpdateSelectedItem(object selected);
    }

    internal interface IItemSelectableViewModel<TItem> : IItemSelectableViewModel
        where TItem : ISelectableUiModel
    {
        ObservableCollection<TItem> Items { get; set; }
    }
}
