/*
 * Supplies support menu labels, read from Texts on every access rather than fixed at compile time.
 */
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal class SupportMenuConsts
    {
        public static string Title => Texts.MoreMenuDebugMenu;
        public static string ChangeEnvironment => Texts.MoreMenuChangeEnvironment;
        public static string TrackRequests => Texts.MoreMenuTrackRequests;
    }
}
