/*
 * Holds one job's record with its site, customer, system and contact details, and declares
 * JobPartBehaviorOptions, a flags enum in which each bit denies one part action. TechJob is plain
 * data with no logic; the regions only group its properties.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    using System;

    /// <summary>
    /// Access to Job and Site info in Police.TechJob.
    /// </summary>
    public class TechJob
    {
        #region Common Properties

        /// <summary>
        /// Property names mix casing styles, such as custNo, csno and joblevel_no, so any mapping
        /// that matches names exactly must use them as spelled.
        /// </summary>
        public int EmpNo { get; set; }
        public int JobNo { get; set; }
        public int SiteNo { get; set; }
        public int? custNo { get; set; }
        public short seqNo { get; set; }
        public string Sitename { get; set; }
        public string csno { get; set; }
        /// <summary>
        /// Inside TechJob the simple name JobStatus refers to this string property, so code added
        /// here that needs the JobStatus constants class must qualify it with its namespace.
        /// </summary>
        public string JobStatus { get; set; }
        public short? joblevel_no { get; set; }
        public string EmployeeStatus { get; set; }

        public bool SystemsInTest { get; set; }

        public int? sortField { get; set; }

        public string SiteAddress { get; set; }
        /// <summary>
        /// ScheduledDate and the assign, enroute, onsite and clear dates are strings, not DateTime,
        /// so this class fixes no date format.
        /// </summary>
        public string ScheduledDate { get; set; }
        public string siteCity { get; set; }
        public string siteState { get; set; }
        public string siteZip { get; set; }
        public string sitePhone { get; set; }

        public bool is2G { get; set; }

        public bool Is3GOffer { get; set; }
        public bool Is3GOfferCompleted { get; set; }

        public string siteType { get; set; }
        public string jobType { get; set; }
        public string JobRequest { get; set; }
        public string JobRequestDescription { get; set; }
        public string District { get; set; }
        public string jobTypeDescr { get; set; }
        public string servicePlan { get; set; }
        /// <summary>
        /// systemNo, sortField and custNo are nullable, so a job need not have a system, a sort
        /// value or a customer number.
        /// </summary>
        public int? systemNo { get; set; }
        public string In_Standard { get; set; }
        public string sysType { get; set; }
        public string SysTypeId { get; set; }
        public string SiteAddress2 { get; set; }

        public string panelLocation { get; set; }

        public bool IsInstall { get; set; }
        public string SalesPersonName { get; set; }
        public string backupPhone { get; set; }

        public string panelPhone { get; set; }

        public string receiverPhone { get; set; }
        public string RequestorPhone { get; set; }
        public string assign_date { get; set; }
        public string enroute_date { get; set; }
        public string onsite_date { get; set; }
        public string clear_date { get; set; }
        public string RequestedBy { get; set; }
        public bool IsNationalAccountSite { get; set; }

        public bool IsCciCustomer { get; set; }

        public string SiteKind { get; set; }
        public int SiteBranchNo { get; set; }
        public int? SiteCsPartNo { get; set; }
        public int CompanyId { get; set; }

        /// <summary>
        /// Fire monitoring flag on the Site.
        /// </summary>
        public bool FireNotification { get; set; }

        /// <summary>
        /// The phone number of a fire agency to dialup or call when fire monitoring is enabled.
        /// </summary>
        public string FireAgencyPhone { get; set; }

        #endregion Common Properties

        #region Mobile-only Properties

        /// <summary>
        /// ReadOnly is virtual, so a derived class can compute it instead of storing it.
        /// </summary>
        public virtual bool ReadOnly { get; set; }

        public bool IsBraranixJob { get; set; }

        public string JobPurchaseOrderNo { get; set; }

        #endregion Mobile-only Properties

        #region New properties for ASP.NET internal use only

        public string SiteSubdivision { get; set; }
        public string SiteCrossStreet { get; set; }

        public string CustomerName { get; set; }

        public string CustomerType { get; set; }

        public string ServicePlanComment { get; set; }

        public string SiteServiceComment { get; set; }

        public string SystemServiceComment { get; set; }

        public string JobComment { get; set; }
        
        public string SupportPhone { get; set; }

        /// <summary>
        /// Client Site TimeZone offset in total minutes from UTC TimeZone (i.e. -480)
        /// </summary>
        public int? SiteTimeUtcOffsetTotalMinutes { get; set; }

        /// <summary>
        /// Defaults to EverythingAllowed, value 0, so a job whose options are never set denies no
        /// part action.
        /// </summary>
        public JobPartBehaviorOptions PartBehaviorOptions { get; set; }
        #endregion New properties for ASP.NET internal use only
    }

    /// <summary>
    /// Flags lets several Denied bits combine; test one with (options &amp; flag) != 0, since
    /// HasFlag(EverythingAllowed) is true for every value.
    /// </summary>
    [global::System.Flags]
    public enum JobPartBehaviorOptions
    {
        EverythingAllowed = 0,
        ShowPriceDenied = 1 << 0,
        AddPartDenied = 1 << 1,
        DeletePartDenied = 1 << 2,
        ChangeItemsDenied = 1 << 3,
        ChangeBillingCodeDenied = 1 << 4,
        ChangePriceDenied = 1 << 5,
        AddDiscountDenied = 1 << 6,
        ChangeQtyDenied = 1 << 7,
        ChangeDispositionDenied = 1 << 8,
        ChangeSysConfigDenied = 1 << 9,
        ConsumePartDenied = 1 << 10,
        /// <summary>
        /// SavePartDenied sets every Denied bit except ShowPriceDenied and AddPartDenied, that is
        /// bits 2 through 10: 4 + 8 + 16 + 32 + 64 + 128 + 256 + 512 + 1024 = 2044. A value equal
        /// to SavePartDenied therefore still allows showing prices and adding parts.
        /// </summary>
        SavePartDenied = DeletePartDenied | ChangeItemsDenied | ChangeBillingCodeDenied | ChangePriceDenied | AddDiscountDenied
        | ChangeQtyDenied | ChangeDispositionDenied | ChangeSysConfigDenied | ConsumePartDenied
    }
}
