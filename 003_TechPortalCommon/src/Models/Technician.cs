/*
 * Technician profile: identity, branch and role, time card settings and pay period state, client
 * options, access token, org code and inventory location.
 */
using System;
using System.Collections.Generic;
using TechPortal.Common.Enums;
using Newtonsoft.Json;

namespace TechPortal.Common.Models
{
    public class Technician
    {
        public int EmpNo { get; set; }
        public string EmpId { get; set; }

        public DateTime EmployeeStartDate { get; set; }

        public int BranchNo { get; set; }

        public string Name { get; set; }

        public string Role { get; set; }

        public DateTime LastHomeArrivalReportDate { get; set; }

        /// <summary>
        /// Defaults to NotAvailable, value 0, when not set.
        /// </summary>
        public TimeCardSystemState TimeCardSystemState { get; set; }

        public bool UseKronosCloud { get; set; }

        /// <summary>
        /// The JSON key IsSubContractorAvail maps to IsSubContractor.
        /// </summary>
        [JsonProperty("IsSubContractorAvail")]
        public bool IsSubContractor { get; set; }

        /// <summary>
        /// Both pay periods are single dates, not ranges like PayPeriodRange.
        /// </summary>
        public DateTime CurrentPayPeriod { get; set; }

        public DateTime PreviousPayPeriod { get; set; }

        public bool PrevPayPeriodSubmitted { get; set; }

        public bool CanBypassTimeCardApproval { get; set; }

        /// <summary>
        /// Options as key-value pairs; stays null when the key is missing from the JSON.
        /// </summary>
        public List<KeyValue> ClientOptions { get; set; }

        public string AccessToken { get; set; }
        public string OrgCode { get; set; }

        public string InvLocation { get; set; }
    }
}
