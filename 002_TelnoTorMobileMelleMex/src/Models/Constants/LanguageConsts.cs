/*
 * Display names of the two languages, with the French name written with its cedilla.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal static class LanguageConsts
    {
        public const string English = "English";
        public const string French = "Français";
    }
}
