/*
 * Maps each Theme to a colour set, built eagerly in the constructor, and to a lazily created
 * AppResourceBuilder. When a theme's resource dictionary is requested, it hands that theme's
 * colour set to that theme's builder. Only Light and Dark are registered in either map.
 */
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Styles.Base;
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;
using TelnoTor.Mobile.MelleMex.Styles.Manager;
using TelnoTor.Mobile.MelleMex.Styles.Themes;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Styles.Managers
{
    internal class ThemeManager : IThemeManager
    {
        readonly Dictionary<Theme, IColorSet> _colorSets;
        /// <summary>
        /// One builder per theme. Each is created with its parameterless constructor on first
        /// access to Value, then reused on later calls for that theme.
        /// </summary>
        readonly Dictionary<Theme, Lazy<AppResourceBuilder>> _resourceDict;

        internal ThemeManager()
        {
            var factory = new ColorSetFactory();

            _colorSets = InitColorSets(factory);
            _resourceDict = InitResourceDictionary();
        }

        public ResourceDictionary GetResourcesForTheme(Theme theme) 
        {
            var colorSet = GetColorSetByTheme(theme);
            // For a theme with no entry, resources stays null and the next line throws a
            // NullReferenceException.
            _resourceDict.TryGetValue(theme, out var resources);

            return resources.Value.GetResourcesForTheme(colorSet);
        }

        private Dictionary<Theme, Lazy<AppResourceBuilder>> InitResourceDictionary()
        {
            return new Dictionary<Theme, Lazy<AppResourceBuilder>>
            {
                { Theme.Light, new Lazy<AppResourceBuilder>() },
                { Theme.Dark, new Lazy<AppResourceBuilder>() },
            };
        }

        public IColorSet GetColorSetByTheme(Theme theme)
        {
            // Returns null for a theme with no entry instead of throwing.
            _colorSets.TryGetValue(theme, out var colorSet);

            return colorSet;
        }

        private Dictionary<Theme, IColorSet> InitColorSets(IColorSetFactory colorSetFactory)
        {
            return new Dictionary<Theme, IColorSet>
            {
                { Theme.Light, colorSetFactory.CreateColorSet(Theme.Light) },
                { Theme.Dark, colorSetFactory.CreateColorSet(Theme.Dark) },
            };
        }
    }
}
