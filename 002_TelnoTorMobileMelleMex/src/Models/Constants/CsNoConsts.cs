/*
 * Holds fixed strings for choosing a CS number format; the \r\n in Title splits it into two lines.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal class CsNoConsts
    {
        public const string Title = "Create and Assign CS# \r\nPlease select format";

        public const string Landline = "Landline";

        public const string GSM = "GSM";

        public const string NonMonitored = "Non-Monitored";
    }
}
