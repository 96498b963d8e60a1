using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Maps a flag to an opacity: the first value for true, the second for false. The default
    /// pair shows a true flag dimmed.
    /// </summary>
    public class BoolToOpacityConverter : IValueConverter
    {
        private readonly double _trueOpacity;
        private readonly double _falseOpacity;

        public BoolToOpacityConverter() : this(0.4, 1)
        {
        }

        public BoolToOpacityConverter(double trueOpacity, double falseOpacity)
        {
            _trueOpacity = trueOpacity;
            _falseOpacity = falseOpacity;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? _trueOpacity : _falseOpacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double opacity && opacity.Equals(_trueOpacity);
        }
    }
}
