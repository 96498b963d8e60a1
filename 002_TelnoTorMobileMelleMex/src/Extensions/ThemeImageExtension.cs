/*
 * Maps an image name to its dark-theme variant by appending "_dark" whenever the light theme is
 * not active.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    public static class ThemeImageExtension
    {
        public static string ThemizeImage(this string image)
        {
            return ThemeService.IsLight ? image : image + "_dark";
        }
    }
}
