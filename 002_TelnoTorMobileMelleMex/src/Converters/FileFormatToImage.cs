/*
 * Turns a FileFormat value into a file image source for its icon. GetImageName maps the format to
 * a base image name, ThemizeImage adjusts that name before the file is loaded, and the result is
 * cast to FileImageSource. Conversion back is not supported.
 */
using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters
{
    /// <summary>
    /// Picks the icon for a chosen document by its file format: pdf, picture or other document.
    /// </summary>
    public class FileFormatToImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is null or not a FileFormat becomes null here and falls to the default
            // icon.
            return (FileImageSource)ImageSource.FromFile(GetImageName(value as FileFormat?).ThemizeImage());
        }

        private static string GetImageName(FileFormat? format)
        {
            switch (format)
            {
                case FileFormat.PDF:
                    return "view_pdf";
                case FileFormat.PNG:
                // The four picture formats share one icon; for example, FileFormat.JPG yields
                // "addImage".
                case FileFormat.JPG:
                case FileFormat.JPEG:
                case FileFormat.BMP:
                    return "addImage";
                default:
                    // Every format not listed, and a null format, uses this generic document icon.
                    return "docPortal";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
