/*
 * Holds the data of one completion or work order summary form for a job: customer and site
 * details, job and sale details, survey answers, signature references, and submission and document
 * status. Many properties have a JsonProperty attribute, so the C# name and the JSON key differ;
 * rename with care. Nullable ints and bools keep an unset value apart from zero or false.
 */
using System;
using System.Collections.Generic;
using TechPortal.Common.Enums;
using Newtonsoft.Json;

namespace TechPortal.Common.Models
{
    public class CocForm
    {
        public int CocDataId { get; set; }

        public DateTime CreateDate { get; set; }

        public bool PdfGenerated { get; set; }

        public string CustomerName { get; set; }

        public int? JobNo { get; set; }

        public string CsNo { get; set; }

        public string Address { get; set; }

        public string State { get; set; }

        /// <summary>
        /// Customer number travels under the Cust_No key.
        /// </summary>
        [JsonProperty("Cust_No")]
        public int? CustomerNo { get; set; }

        public string City { get; set; }

        [JsonProperty("Site_No")]
        public int? SiteNo { get; set; }

        /// <summary>
        /// Installing branch is read and written under the plain Branch_No key.
        /// </summary>
        [JsonProperty("Branch_No")]
        public int? InstallingBranch { get; set; }

        public string Zip { get; set; }

        [JsonProperty("Equip_Ownership")]
        public string EquipOwnership { get; set; }

        [JsonProperty("Sale_Type")]
        public string SaleType { get; set; }

        [JsonProperty("Job_Type")]
        public string JobType { get; set; }

        [JsonProperty("Sys_Design_Type")]
        public string SystemDesignType { get; set; }

        [JsonProperty("Serv_Provided")]
        public string ServicesProvided { get; set; }

        public string Comments { get; set; }

        public string CustomerNamePrinted { get; set; }

        [JsonProperty("Email_Address")]
        public string EmailAddress { get; set; }

        [JsonProperty("Cust_Ph_No")]
        public string CustomerPhoneNumber { get; set; }

        public string EmployeeId { get; set; }

        public string EmployeeName { get; set; }

        /// <summary>
        /// Completion date is text, unlike the DateTime CreateDate, so no date parsing happens
        /// here.
        /// </summary>
        public string CompletionDate { get; set; }

        /// <summary>
        /// Nullable answers, so null stays distinct from false.
        /// </summary>
        public bool? OnSchedule { get; set; }

        public bool? Courteous { get; set; }

        public bool? Satisfaction { get; set; }

        /// <summary>
        /// The JSON key CollectedThisTime maps to Accepted, while CollectedThisTimeValue maps to
        /// ChargesCollectedValue; these pairs do not follow the C# names.
        /// </summary>
        [JsonProperty("CollectedThisTime")]
        public bool? Accepted { get; set; }

        [JsonProperty("Rate_Satisfaction")]
        public int? RateSatisfaction { get; set; }

        /// <summary>
        /// PaymentCollected maps to ChargesCollected; as a plain bool it stays false when the key
        /// is missing.
        /// </summary>
        [JsonProperty("PaymentCollected")]
        public bool ChargesCollected { get; set; }

        /// <summary>
        /// Nullable sequence numbers for the customer and technician job signatures.
        /// </summary>
        [JsonProperty("Cust_Job_Sig_Seq_No")]
        public int? CustJobSigSeqNo { get; set; }

        [JsonProperty("Tech_Job_Sig_Seq_No")]
        public int? TechJobSigSeqNo { get; set; }

        [JsonProperty("Emp_Action_No")]
        public int? EmployeeActionNo { get; set; }

        /// <summary>
        /// Fee amounts are strings, as are InstallAmount and ServicesFee, so no numeric parsing is
        /// done here.
        /// </summary>
        [JsonProperty("Monthly_Serv_Fee")]
        public string MonthlyServicesFee { get; set; }

        /// <summary>
        /// JobComments uses the JSON key Comment, while the separate Comments property keeps its
        /// own name; they hold different values.
        /// </summary>
        [JsonProperty("Comment")]
        public string JobComments { get; set; }

        public List<string> Contacts { get; set; }

        /// <summary>
        /// Signature content travels under the CustomerSignature key.
        /// </summary>
        [JsonProperty("CustomerSignature")]
        public string CustomerSignatureValue { get; set; }

        [JsonProperty("CollectedThisTimeValue")]
        public bool ChargesCollectedValue { get; set; }

        public bool IsSubmitted { get; set; }

        /// <summary>
        /// Emails maps to Email_To and is a single string, unlike the Contacts list.
        /// </summary>
        [JsonProperty("Email_To")]
        public string Emails { get; set; }

        public bool IsUploadedAsDocument { get; set; }

        public DateTime? DocumentChangeDate { get; set; }

        public List<int> CheckedCocFormItems { get; set; }

        /// <summary>
        /// Defaults to CertificateOfCompletion, value 0, when not set.
        /// </summary>
        public CocFormType CocFormType { get; set; }
        [JsonProperty("Install_Amount")]
        public string InstallAmount { get; set; }
        [JsonProperty("Serv_Fee")]
        public string ServicesFee { get; set; }
    }
}
