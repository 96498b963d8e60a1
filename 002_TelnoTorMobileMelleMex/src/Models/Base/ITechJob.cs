/*
 * Exposes a read-only integer Order and a settable DateTime ScheduledDateOrder.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Models.Base
{
    public interface ITechJob
    {
        int Order { get; }
        DateTime ScheduledDateOrder { get; set; }
    }
}
