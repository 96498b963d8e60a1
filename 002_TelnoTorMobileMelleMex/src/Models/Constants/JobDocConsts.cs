/*
 * Declares two compile-time integer constants, which are copied into calling code when it is
 * compiled.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    public class JobDocConsts
    {
        public const int JhaDocCode = 129;

        public const int PackingSlipsCode = 131;
    }
}
