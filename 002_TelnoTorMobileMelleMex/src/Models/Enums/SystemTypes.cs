/*
 * Internal list of system types, holding a single member, ATM.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    internal enum SystemTypes
    {
        ATM
    }
}
