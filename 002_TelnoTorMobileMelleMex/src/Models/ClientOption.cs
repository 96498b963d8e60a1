namespace TelnoTor.Mobile.MelleMex.Models
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using ClientOptions;
    using PropertyChanged;
    using TelnoTor.Mobile.BusinessObjects;
    using TelnoTor.Mobile.BusinessObjects.Enums;

    /// <summary>
    /// The options the server gives the app (Configuration.ClientOptions); ClientOptionHelper fills
    /// them from the server's key/value list. Pages bind to some of them, so changes notify.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ClientOption
    {
        public bool AllowCoc { get; set; }

        public bool AllowCsNo { get; set; }

        public bool AllowEditSite { get; set; }

        public bool AllowUpdateContact { get; set; }

        public bool AllowUpdateZone { get; set; }

        public bool AllowInventory { get; set; }

        public bool AllowReassignJob { get; set; }

        public bool AllowPto { get; set; }

        public bool AllowApplyPayment { get; set; }

        public bool AllowSavePayment { get; set; }

        public bool AllowChangeDiscount { get; set; }

        public List<string> AllowCreateJobSystems { get; set; } = new List<string>();

        public bool IsSendDebugDataIsVisible { get; set; }

        public bool IsPardotLeadFormVisible { get; set; }

        public bool IsVendorSupportLinksEnabled { get; set; }

        public string PardotLeadFormUrl { get; set; }

        public bool IsAppointmentsEnabled { get; set; }

        public TimeCardsSystem TimeCardsSystem { get; set; }

        public UpcomingAppointmentModel UpcomingApointmentNotificationTiming { get; set; } = new UpcomingAppointmentModel();

        public int DaysThatAppointmentsShouldStayVisible { get; set; }

        public bool DisplayCommentsPublicSwitch { get; set; }

        public bool DefaultCommentsPublicValue { get; set; }

        public List<string> CommentPublicToCustomerTypes { get; set; } = new List<string>();

        public List<ServiceReceiptTemplate> ServiceReceiptTemplates { get; set; } = new List<ServiceReceiptTemplate>();

        public bool AllowBillingItems { get; set; }

        public bool AllowFireWatch { get; set; }

        public short? JobStatusLevelNo { get; set; }

        public List<int> OverlapNonProdActivitiesReasonId { get; set; } = new List<int>();

        public int RetryGettingTokenCount { get; set; }

        /// <summary>
        /// Pay type ids by payment kind.
        /// </summary>
        public PayTypeClientOption PaymentTypes { get; set; } = new PayTypeClientOption();

        /// <summary>
        /// For each job status, the statuses a job may be moved to from it.
        /// </summary>
        public Dictionary<string, string[]> AvailableStatuses { get; } = new Dictionary<string, string[]>();

        public string[] StatusesForSupportPhone { get; set; } = new string[0];

        public int OnSiteExcessiveTimeMinutes { get; set; }

        public bool IsShowingTimeSinceStatusChangeLabel { get; set; }

        public bool IsChangeStatusLimit { get; set; }

        public bool AllowIncompletePartsPendingStatuses { get; set; }

        public bool IsJhaReadOnlyOnCleared { get; set; }

        public List<string> JobPartsReadOnlyToJobTypes { get; set; } = new List<string>();

        public int JobItemsOnScreenLimit { get; set; }

        public int JobItemsSearchResultOnScreenLimit { get; set; }

        public int SystemTypesOnScreenLimitDefault { get; set; }

        public int ActiveSessionHours { get; set; }

        public bool LogOfflineTime { get; set; }

        public int LoginAttemptsLockNumber { get; set; }

        public int LoginAttemptsWarningNumber { get; set; }

        public int LoginDisabledMinutes { get; set; }

        public bool IsWorkOrderSummaryEnabled { get; set; }

        public bool IsWifiCheckJobEnabled { get; set; }

        public bool IsTechPortalBackgroundJobEnabled { get; set; }

        public bool IsWifiConnectivityPopupEnabled { get; set; }

        public bool IsWifiCheckWithXamarinEssentialsEnabled { get; set; }

        public string OfflineNotificationMessage { get; set; }

        public CocFormsSyncDaysCountModel CocFormsSyncDaysCount { get; set; }

        public bool IsEventTrackEnabled { get; set; }

        public bool IsRequestTimeOutEnabled { get; set; }

        public bool IsRequestAbortEnabled { get; set; }

        /// <summary>
        /// Request timeouts in milliseconds by request name.
        /// </summary>
        public ConcurrentDictionary<string, int> RequestEndpointTimeOutDictionary { get; set; }

        public bool IsUploadSiteDocument { get; set; }

        public bool IsAnrGuardEnabled { get; set; }

        public double DaysToRemoveUnsentItems { get; set; }

        public short PartsPendingJobLevelNo { get; set; }

        public bool IsDatabaseCompactEnabled { get; set; }

        /// <summary>
        /// Set at login when the demo account signs in; several features are hidden for it.
        /// </summary>
        public bool IsDemoUser { get; set; }

        /// <summary>
        /// Cell height that list cells bind to on iOS; -1 leaves the height to the cell.
        /// </summary>
        public double IosCellHeight { get; set; } = -1;

        /// <summary>
        /// Local entity types that are sent once: a failed send marks them as failed at once
        /// instead of retrying.
        /// </summary>
        public List<string> OneTimeResendEntityList { get; set; } = new List<string>();
    }
}
