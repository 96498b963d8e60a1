/*
 * Classifies the Texts culture as French when its two-letter language is "fr" and as English for
 * every other language. English is the default that the translation helpers treat as needing no
 * translation.
 */
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Helpers.Translation
{
    public class LanguageHelper
    {
        public static Language GetAppLanguage()
        {
            var language = Texts.Culture.TwoLetterISOLanguageName;
            if (language == "fr")
                return Language.French;
            return  Language.English;
        }

        public static bool AppUseDefaultLanguage()
        {
            return GetAppLanguage() == Language.English;
        }
    }
}
