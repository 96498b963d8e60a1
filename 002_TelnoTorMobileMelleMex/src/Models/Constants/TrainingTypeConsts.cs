/*
 * Declares an empty internal class with no members.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal class TrainingTypeConsts
    {
    }
}
