/*
 * Internal call center ids that start at 1, each with a resource key for its display name.
 */
using TelnoTor.Mobile.MelleMex.Attributes;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    internal enum CallCenter
    {
        [ResourceText("CallCenterWichita")]
        Wichita = 1,

        [ResourceText("CallCenterIrving")]
        Irving = 2
    }
}
