using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Colours the quantity badge of a truck item: red while the item is missing, blue otherwise.
    /// </summary>
    public class InventoryItemToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool missing && missing ? AppStyles.ColorSet.RedColor : AppStyles.ColorSet.BlueLight;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
