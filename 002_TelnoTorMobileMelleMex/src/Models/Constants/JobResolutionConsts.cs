/*
 * Holds one job resolution code, the string T2, as a named constant.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal class JobResolutionConsts
    {
        public const string CustomerRefusedSignature = "T2";
    }
}
