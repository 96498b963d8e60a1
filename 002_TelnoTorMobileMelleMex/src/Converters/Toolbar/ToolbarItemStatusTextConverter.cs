using System;
using System.Globalization;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Converters.Toolbar
{
    /// <summary>
    /// Caption of a toolbar button that adds or edits, after the page's ToolbarItemButtonStatus;
    /// any other status leaves the button without text.
    /// </summary>
    public class ToolbarItemStatusTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as ToolbarItemStatus?)
            {
                case ToolbarItemStatus.Add:
                    return Texts.ButtonAddUppercase;
                case ToolbarItemStatus.Edit:
                    return Texts.ButtonEditUppercase;
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
