using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Extensions.Xaml
{
    /// <summary>
    /// XAML form of ThemizeImage: {ThemeImage ImageUrl=edit} gives the image file for the current
    /// theme, "edit" or "edit_dark".
    /// </summary>
    [ContentProperty(nameof(ImageUrl))]
    public class ThemeImageExtension : IMarkupExtension<FileImageSource>
    {
        public string ImageUrl { get; set; }

        public FileImageSource ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(ImageUrl))
            {
                return null;
            }

            return (FileImageSource)ImageSource.FromFile(ImageUrl.ThemizeImage());
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
