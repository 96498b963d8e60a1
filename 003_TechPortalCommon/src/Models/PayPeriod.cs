/*
 * Pay period whose flags compare today's date with the inherited Start and End.
 */
using System;

namespace TechPortal.Common.Models
{
    public class PayPeriod : PayPeriodRange
    {
        public bool IsSubmitted { get; set; }

        public bool IsCurrent => DateTime.Today >= Start && DateTime.Today <= End;

        /// <summary>
        /// Previous covers one period length after End: for Start on day 1 and End on day 14, End
        /// minus Start is 13 days, so today counts for days 15 through 28.
        /// </summary>
        public bool IsPrevious => DateTime.Today > End && DateTime.Today <= End.Add(End - Start).AddDays(1);
    }
}
