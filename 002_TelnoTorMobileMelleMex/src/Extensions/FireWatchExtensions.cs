using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    public static class FireWatchExtensions
    {
        /// <summary>
        /// The fire watch page's button: without a fire watch it submits a new one (out of
        /// service); with one it puts the system back in service. A null fire watch is allowed.
        /// </summary>
        public static string GetButtonTitle(this FireWatch fireWatch)
        {
            return fireWatch == null ? Texts.ButtonSubmit : Texts.InService;
        }
    }
}
