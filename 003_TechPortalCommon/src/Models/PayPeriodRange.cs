/*
 * Start and end dates of a pay period; PayPeriod adds its flags.
 */
using System;

namespace TechPortal.Common.Models
{
    public class PayPeriodRange
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}
