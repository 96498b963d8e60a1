/*
 * Single-letter codes for commercial and residential sites, kept as string constants.
 */
namespace TechPortal.Common.Constants
{
    public static class SiteKind
    {
        public const string Commercial = "C";

        public const string Residential = "R";
    }
}
