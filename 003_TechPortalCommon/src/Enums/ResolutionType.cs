/*
 * Resolution kinds, with Mdn as the only value and the zero default.
 */
namespace TechPortal.Common.Enums
{
    public enum ResolutionType
    {
        Mdn = 0
    }
}
