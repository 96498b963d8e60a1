/*
 * Exposes two read-only checks: whether the object is empty and whether it is valid.
 */
namespace TelnoTor.Mobile.MelleMex.Models
{
    public interface IValidatable
    {
        bool IsEmpty { get; }

        bool IsValid { get; }
    }
}
