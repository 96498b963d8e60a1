/*
 * Typed access to persisted app preferences, stored in the Plugin.Settings key-value store under
 * fixed keys.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    public static class Settings
    {
        public static ISettings General => CrossSettings.Current;

        private const string AppThemeKey = "appThemeName";

        private const string AppLanguageKey = "appLanguageName";

        public static string AppTheme
        {
            // Falls back to AppThemeName.Default when no theme has been stored yet.
            get => General.GetValueOrDefault(AppThemeKey, Models.Constants.AppThemeName.Default);
            set => General.AddOrUpdateValue(AppThemeKey, value);
        }

        public static string AppLanguage
        {
            // Returns null until a language has been saved.
            get => General.GetValueOrDefault(AppLanguageKey, default(string));
            set => General.AddOrUpdateValue(AppLanguageKey, value);
        }
    }
}
