namespace TelnoTor.Mobile.BusinessObjects
{
    using System;
    using System.Collections.Generic;
    using TelnoTor.Mobile.BusinessObjects.Enums;

    /// <summary>
    /// Access to Technician information in Polcieman.Employee.
    /// </summary>
    public class Technician
    {
        /// <summary>
        /// The snake_case names are kept because serializers match these names exactly.
        /// </summary>
        public int emp_no { get; set; }

        public string emp_id { get; set; }

        public DateTime EmployeeStartDate { get; set; }

        public int branch_no { get; set; }

        public string name { get; set; }

        public string role { get; set; }

        public DateTime LastHomeArrivalReportDate { get; set; }

        /// <summary>
        /// SubContractorMode is a separate state, alongside the IsSubContractor flag below.
        /// </summary>
        public TimeCardsSystemState TimeCardsSystemState { get; set; }

        public bool UseKronosCloud { get; set; }

        /// <summary>
        /// Flag that defines if a tech is a subcontractor tech
        /// </summary>
        public bool IsSubContractor { get; set; }

        /// <summary>
        /// The current pay period date
        /// </summary>
        public DateTime CurrentPayPerid { get; set; }

        /// <summary>
        /// The previous pay period date
        /// </summary>
        public DateTime PreviousPayPerid { get; set; }

        /// <summary>
        /// Flag that defines if a tech has already submit a prev period
        /// </summary>
        public bool PrevPayPeridSubmitted { get; set; }

        /// <summary>
        /// Read by the time card flow; this class only carries the flag.
        /// </summary>
        public bool CanBypassTimeCardApproval { get; set; }

        /// <summary>
        /// A list of App configuration items streamed for Technician to the app
        /// (e.g. company specific settings, or temporary flags to help app administrators fix
        /// technician experience issues from server side)
        /// </summary>
        public List<KeyValue> ClientOptions { get; set; }

        /// <summary>
        /// A JWT token to use during a current communication session
        /// </summary>
        public string AccessToken { get; set; }
    }
}
