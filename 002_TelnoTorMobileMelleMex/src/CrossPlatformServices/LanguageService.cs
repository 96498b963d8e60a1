/*
 * Maps the display names of the supported languages to culture codes, stores the chosen name in
 * Settings, and applies it to resource lookups and the current thread's culture.
 * InitSettingsLanguage uses the saved name, or picks one from the device's two-letter language
 * code when nothing is saved.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public static class LanguageService
    {
        /// <summary>
        /// Keys are the names stored in Settings and listed by AllLanguages; a name missing here
        /// makes ChangeCultureResources throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> Cultures = new Dictionary<string, string>
        {
            { "English", "en-US" },
            { "Français", "fr-CA" },
        };

        public static string CurrentLanguage
        {
            get => Settings.AppLanguage;
            set => Settings.AppLanguage = value;
        }

        public static string DefaultLanguage { get => "English"; }

        private static void ChangeCultureResources(string languageName)
        {
            var culture = CultureInfo.GetCultureInfo(Cultures[languageName]);
            Resources.Texts.Culture = culture;

            // Only the calling thread's culture changes; other threads keep theirs.
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        public static void InitSettingsLanguage()
        {
            ChangeLanguage(!string.IsNullOrEmpty(CurrentLanguage) ? CurrentLanguage : GetDeviceLanguage());
        }

        private static string GetDeviceLanguage()
        {
            // For example, de falls back to English, while en and fr map to their own entries.
            switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
            {
                case "en": return "English";
                case "fr": return "Français";
                default: return DefaultLanguage;
            }
        }

        public static void ChangeLanguage(string languageName)
        {
            // The name is saved before the culture is applied.
            CurrentLanguage = languageName;
            ChangeCultureResources(languageName);
        }

        public static List<string> AllLanguages()
        {
            return Cultures.Select(i => i.Key).ToList();
        }

    }
}
