using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace TelnoTor.Mobile.MelleMex.Collections
{
    /// <summary>
    /// Extends the observable  collection to provide a notification when a child
    /// element property changes too.
    /// </summary>
    public sealed class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// ObservableCollectionEx class.
        /// </summary>
        public ObservableCollectionEx()
        {
            // Subscribing to its own event wires item listeners for every later add, remove or
            // replace.
            CollectionChanged += FullObservableCollectionCollectionChanged;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~ObservableCollectionEx()
        {
            // The collection's own handler keeps it reachable, so this runs only once the
            // collection itself is unreachable.
            CollectionChanged -= FullObservableCollectionCollectionChanged;
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// ObservableCollectionEx class.
        /// </summary>
        public ObservableCollectionEx(IEnumerable<T> pItems)
            : this()
        {
            foreach (var item in pItems)
            {
                // Items go through Add so each one raises CollectionChanged and gets its property
                // listener.
                Add(item);

            }
        }

        /// <summary>
        /// Event Firing when the collection changes.
        /// </summary>
        void FullObservableCollectionCollectionChanged(
            object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // Every item must implement INotifyPropertyChanged; otherwise the cast throws.
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                    ((INotifyPropertyChanged)item).PropertyChanged += ItemPropertyChanged;
                }
            }
            // A Reset from Clear carries no OldItems; ClearItems releases those items'
            // handlers.
            if (e.OldItems != null)
            {
                foreach (object item in e.OldItems)
                {
                    ((INotifyPropertyChanged)item).PropertyChanged -= ItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Releases item listeners before the items are cleared.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                ((INotifyPropertyChanged)item).PropertyChanged -= ItemPropertyChanged;
            }
            base.ClearItems();
        }

        /// <summary>
        /// Event firing when an item in the collection changes.
        /// </summary>
        void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An item property change is reported as a Replace of that item with itself at its
            // current index, so bound views refresh that row.
            NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, sender, sender, IndexOf((T)sender));
            OnCollectionChanged(args);
        }
    }
}
