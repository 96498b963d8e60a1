using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// True for the preview view (label, pdf or image) that the parameter names when it is the one
    /// the document preview presents.
    /// </summary>
    public class PreviewPagePresentedViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DocumentViewType viewType && parameter is DocumentViewType wanted && viewType == wanted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
