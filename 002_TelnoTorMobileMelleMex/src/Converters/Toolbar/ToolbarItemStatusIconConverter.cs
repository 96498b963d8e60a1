using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters.Toolbar
{
    /// <summary>
    /// Icon of a toolbar button that adds or edits, after the page's ToolbarItemButtonStatus; any
    /// other status leaves the button without an icon.
    /// </summary>
    public class ToolbarItemStatusIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as ToolbarItemStatus?)
            {
                case ToolbarItemStatus.Add:
                    return (FileImageSource)ImageSource.FromFile(ImageKeys.AddImage.ThemizeImage());
                case ToolbarItemStatus.Edit:
                    return (FileImageSource)ImageSource.FromFile(ImageKeys.EditImage.ThemizeImage());
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
