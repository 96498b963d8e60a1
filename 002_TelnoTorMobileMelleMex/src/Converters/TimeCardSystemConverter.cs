using System;
using System.Globalization;
using TelnoTor.Mobile.BusinessObjects.Enums;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// True when the technician's time card system is the one given as the parameter, so parts of
    /// a page show only for that system.
    /// </summary>
    public class TimeCardSystemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is TimeCardsSystem system && parameter is TimeCardsSystem wanted && system == wanted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
