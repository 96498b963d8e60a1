using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// True when the bound list is missing or empty, which shows the empty-state view. With the
    /// parameter "reverse" it is true when the list has items, which shows the list in its place.
    /// </summary>
    public class ListToEmptyStateVisibleConverter : IValueConverter
    {
        private const string Reverse = "reverse";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var hasItems = value is IEnumerable list && list.GetEnumerator().MoveNext();

            return string.Equals(parameter as string, Reverse, StringComparison.OrdinalIgnoreCase)
                ? hasItems
                : !hasItems;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
