/*
 * Holds approval data for a job and an optional system; ApprovalDate stays null until set.
 */
using System;

namespace TelnoTor.Mobile.BusinessObjects
{
    public class SystemApproval
    {
        public int JobNo { get; set; }
        public int? SystemNo { get; set; }
        public string ApprovalNo { get; set; }
        public DateTime? ApprovalDate { get; set; }
        public DateTime JobCreateDate { get; set; }
    }
}
