/*
 * Kinds of vendor support action; Website is an alias of Url, so both have value 1.
 */
namespace TechPortal.Common.Enums
{
    public enum VendorActionType
    {
        Text = 0,

        Url = 1,

        Phone = 2,

        Website = Url
    }
}
