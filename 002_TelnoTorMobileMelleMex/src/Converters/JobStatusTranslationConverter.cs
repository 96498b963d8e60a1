using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Helpers.Translation;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Shows a stored (English) job status in the app's language, and reads it back.
    /// </summary>
    public class JobStatusTranslationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return JobStatusTranslationHelper.Translate(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return JobStatusTranslationHelper.TranslateBack(value as string);
        }
    }
}
