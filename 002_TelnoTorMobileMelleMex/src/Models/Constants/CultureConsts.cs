/*
 * Standard culture names for US English and Canadian French, as strings.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    public static class CultureConsts
    {
        public const string EnUS = "en-US";
        public const string FrCA = "fr-CA";
    }
}
