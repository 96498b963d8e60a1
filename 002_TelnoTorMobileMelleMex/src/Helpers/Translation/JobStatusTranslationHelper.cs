/*
 * Converts job status names between the fixed English values and the localized Texts strings.
 * Translate maps the five known statuses unless the Texts culture is English. TranslateBack
 * compares the input against the localized strings whatever the culture. Unknown values pass
 * through unchanged in both directions.
 */
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Helpers.Translation
{
    public class JobStatusTranslationHelper
    {
        public static string Translate(string jobStatus)
        {
            var language = Texts.Culture.TwoLetterISOLanguageName;
            // Only the language part is checked, so any English regional culture skips
            // translation.
            if (language == "en")
                return jobStatus;
            switch (jobStatus)
            {
                case "Assigned":
                    return Texts.JobStatusAssigned;
                case "En-Route":
                    return Texts.JobStatusEnRoute;
                case "On-site":
                    return Texts.JobStatusOnSite;
                case "Cleared":
                    return Texts.JobStatusCleared;
                case "Recalled":
                    return Texts.JobStatusRecalled;
                default:
                    return jobStatus;
            }
        }

        /// <summary>
        /// Checks run in order and the first equal localized string wins; text that matches none is
        /// returned as given.
        /// </summary>
        public static string TranslateBack(string translatedJobStatus)
        {
            if (translatedJobStatus == Texts.JobStatusAssigned)
                return "Assigned";
            if (translatedJobStatus == Texts.JobStatusEnRoute)
                return "En-Route";
            if (translatedJobStatus == Texts.JobStatusOnSite)
                return "On-site";
            if (translatedJobStatus == Texts.JobStatusCleared)
                return "Cleared";
            if (translatedJobStatus == Texts.JobStatusRecalled)
                return "Recalled";
            return translatedJobStatus;
        }
    }
}
