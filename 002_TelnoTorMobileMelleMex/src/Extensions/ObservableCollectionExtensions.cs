using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Raises a Reset, so the views bound to the collection redraw items that changed in place.
        /// </summary>
        public static void NotifyCollectionChanged<T>(this ObservableCollection<T> collection)
        {
            typeof(ObservableCollection<T>).GetMethod("OnCollectionChanged", BindingFlags.Instance | BindingFlags.NonPublic,
                    null, new[] { typeof(NotifyCollectionChangedEventArgs) }, null)
                .Invoke(collection, new object[] { new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset) });
        }
    }
}
