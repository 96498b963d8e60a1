/*
 * Option groups for site systems, with Unknown as the zero default.
 */
namespace TechPortal.Common.Enums
{
    public enum SiteSystemOptionGroup
    {
        Unknown = 0,

        Tpm = 1
    }
}
