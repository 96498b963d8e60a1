/*
 * Internal outcomes of a status update: canceled, redirected, pending, success, or continue.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    internal enum UpdateStatusResult
    {
        Canceled,
        Redirected,
        Pending,
        Success,
        Continue
    }
}
