/*
 * Holds a trainer period for an employee between StartDate and EndDate, with TimeUnit and
 * TrainerType as text.
 */
using System;

namespace TelnoTor.Mobile.BusinessObjects
{
    public class TrainerTime
    {
        public int EmpNo { get; set; }
        public int EmpId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string TimeUnit { get; set; }
        public string TrainerType { get; set; }

    }
}
