using System;
using System.Globalization;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Shows an amount as "$12.50" and reads typed text back, with or without the "$" and spaces;
    /// text that is not a number reads as 0.
    /// </summary>
    public class DecimalPriceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return string.Format("${0:0.00}", System.Convert.ToDecimal(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal.TryParse((value as string)?.Replace("$", string.Empty).Replace(" ", string.Empty), out var amount);
            return amount;
        }
    }
}
