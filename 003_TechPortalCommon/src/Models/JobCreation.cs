/*
 * Request body for creating a job for a customer, site and system, with an optional assignment to
 * an employee on a date; JSON keys use snake-case names.
 */
using System;
using Newtonsoft.Json;

namespace TechPortal.Common.Models
{
    public class JobCreation
    {
        [JsonProperty("Cust_No")]
        public int CustNo { get; set; }

        [JsonProperty("Site_No")]
        public int SiteNo { get; set; }

        [JsonProperty("Sys_No")]
        public int SystemNo { get; set; }

        /// <summary>
        /// Job request number is a string, while the other identifiers are ints.
        /// </summary>
        [JsonProperty("Job_Request_No")]
        public string JobRequestNo { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Serialized as Assign, not AssignJob.
        /// </summary>
        [JsonProperty("Assign")]
        public bool AssignJob { get; set; }

        [JsonProperty("Unassigned_Reason")]
        public string UnassignedReason { get; set; }

        [JsonProperty("Emp_No")]
        public int EmpNo { get; set; }

        /// <summary>
        /// Not nullable, so an unset date serializes as DateTime.MinValue.
        /// </summary>
        [JsonProperty("Assign_Date")]
        public DateTime AssignDate { get; set; }
    }
}
