using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Colours a zone row while generating an AP number: 1 (the zone's test signal was received)
    /// is green, anything else keeps the list's own colour.
    /// </summary>
    public class GenerateApNoColorConverter : IValueConverter
    {
        private const int SignalReceived = 1;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int color && color == SignalReceived
                ? AppStyles.ColorSet.GreenColor
                : AppStyles.ColorSet.MainSecondaryColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
