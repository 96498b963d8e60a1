/*
 * Builds and installs the app's theme. SetStyle resets cached dimensions and parses
 * ThemeService.Name into the Theme enum. It then asks the theme manager for that theme's resource
 * dictionary and color set, and installs both. GetStyle and GetConverter then read entries by key
 * from AppResources. In designer mode the dictionary lives in a private field instead of on the
 * running Application.
 */
using System;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Styles.Base;
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;
using TelnoTor.Mobile.MelleMex.Styles.Managers;
using Xamarin.Forms;
using SkiaSharp;

namespace TelnoTor.Mobile.MelleMex.Styles
{
    public static class AppStyles
    {
        private static IThemeManager _themeManager { get; } = new ThemeManager();

        private static ResourceDictionary _appResources;
        public static ResourceDictionary AppResources
        {
            get
            {
                if (DesignMode.IsDesignModeEnabled)
                {
                    // Creates the design-time dictionary on first use and reuses it afterwards.
                    return _appResources ?? (_appResources = new ResourceDictionary());
                }

                // Outside design mode this is the running Application's dictionary, or null if no
                // Application exists.
                return Application.Current?.Resources;
            }
            private set
            {
                if (DesignMode.IsDesignModeEnabled)
                {
                    _appResources = value;
                    return;
                }

                // set resources if not null
                if (Application.Current?.Resources != null)
                {
                    // Replaces the whole dictionary instead of merging into it, and assigns
                    // nothing while the current dictionary is null.
                    Application.Current.Resources = value;
                }
            }
        }

        public static IColorSet ColorSet;

        private static void Init()
        {
            Dimensions.Init();
        }

        public static Style GetStyle<T>()
        {
            // The key is the type's full name, so GetStyle<CaptionLabel>() finds the entry stored
            // under StyleKeys.CaptionLabelStyle.
            return GetStyle(typeof(T).FullName);
        }

        public static Style GetStyle(string key)
        {
            // A missing key and an entry that is not a Style both give null.
            return AppResources.TryGetValue(key, out var style) ? style as Style : null;
        }

        public static IValueConverter GetConverter(string key)
        {
            return AppResources.TryGetValue(key, out var converter) ? converter as IValueConverter : null;
        }

        public static void SetStyle()
        {
            // Resets the cached title width, so TitleWidth is computed again for the new theme.
            Init();
            // If the name does not parse, TryParse leaves currentTheme at default(Theme), the
            // enum's zero value.
            Enum.TryParse(ThemeService.Name, out Theme currentTheme);
            var resources = _themeManager.GetResourcesForTheme(currentTheme);
            ColorSet = _themeManager.GetColorSetByTheme(currentTheme);
            AppResources = resources;
        }
    }
}
