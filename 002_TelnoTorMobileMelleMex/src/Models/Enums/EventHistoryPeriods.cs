/*
 * Each value is a number of hours: 2160 is 90 × 24, while 24 and 48 match their names.
 * SinceLastTest is 0 rather than a span.
 */
using TelnoTor.Mobile.MelleMex.Attributes;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum EventHistoryPeriods
    {
        [ResourceText("EventHistoryPeriodPrevious90Days")]
        Previous90Days = 2160,
        [ResourceText("EventHistoryPeriodForLast24Hours")]
        Last24Hrs = 24,
        [ResourceText("EventHistoryPeriodForLast48Hours")]
        ForLast48Hrs = 48,
        [ResourceText("EventHistoryPeriodSinceLastTest")]
        SinceLastTest = 0
    }
}
