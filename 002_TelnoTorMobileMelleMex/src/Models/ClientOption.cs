/*
 * A plain settable bag of per-client options. Booleans switch features, numbers set limits,
 * timeouts and counts, and lists and dictionaries carry server-defined codes. Nothing here checks
 * or links the values, so any relation between them, such as between the login warning and lock
 * counts, holds only as far as the incoming data keeps it. Every collection starts non-null except
 * RequestEndpointTimeOutDictionary, which stays null until it is assigned.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Models.ClientOptions;

namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// The technician's client options, read as Configuration.ClientOptions. ClientOptionHelper
    /// fills them from the server's key/value list. Until then each holds the value that
    /// ClientOptionHelper gives a missing key, so the screens registered at start-up (COC, CS No)
    /// follow the same defaults; the status and receipt template lists stay empty.
    /// </summary>
    public class ClientOption
    {
        /// <summary>
        /// Starting values differ per switch: those set to true here are on before the options
        /// load, and the rest are off.
        /// </summary>
        public bool AllowCoc { get; set; } = true;
        public bool AllowCsNo { get; set; } = true;
        public bool AllowEditSite { get; set; } = true;
        public bool AllowUpdateContact { get; set; } = true;
        public bool AllowUpdateZone { get; set; } = true;
        public bool AllowInventory { get; set; }
        public bool AllowReassignJob { get; set; }
        public bool AllowPto { get; set; } = true;
        public bool AllowApplyPayment { get; set; }
        public bool AllowSavePayment { get; set; }
        public bool AllowChangeDiscount { get; set; }
        /// <summary>
        /// Empty until the options load, so a membership check finds nothing before then.
        /// </summary>
        public List<string> AllowCreateJobSystems { get; set; } = new List<string>();
        public bool AllowBillingItems { get; set; } = true;
        public bool AllowFireWatch { get; set; }
        public bool AllowIncompletePartsPendingStatuses { get; set; }

        public bool IsSendDebugDataIsVisible { get; set; }
        public bool IsPardotLeadFormVisible { get; set; }
        public bool IsVendorSupportLinksEnabled { get; set; } = true;
        public string PardotLeadFormUrl { get; set; } = "https://leadform.example/l/000000/form";

        public bool IsAppointmentsEnabled { get; set; }
        public TimeCardsSystem TimeCardsSystem { get; set; }

        /// <summary>
        /// Each retry setting is its own object with its own values, so replacing RstCommon leaves
        /// RstChangeEmpStatus unchanged.
        /// </summary>
        public TimeRetryModel RstCommon { get; set; } = new TimeRetryModel(15, 30, 45);
        public TimeRetryModel RstChangeEmpStatus { get; set; } = new TimeRetryModel(1, 2, 3);

        public UpcomingAppointmentModel UpcomingApointmentNotificationTiming { get; set; } = new UpcomingAppointmentModel();
        public int DaysThatAppointmentsShouldStayVisible { get; set; } = 3;

        public bool DisplayCommentsPublicSwitch { get; set; } = true;
        public bool DefaultCommentsPublicValue { get; set; } = true;
        public List<string> CommentPublicToCustomerTypes { get; set; } = new List<string>();

        public List<ServiceReceiptTemplate> ServiceReceiptTemplates { get; set; } = new List<ServiceReceiptTemplate>();

        /// <summary>
        /// Nullable: null means no level was given, which is different from level 0.
        /// </summary>
        public short? JobStatusLevelNo { get; set; }
        public List<int> OverlapNonProdActivitiesReasonId { get; set; } = new List<int>();
        public int RetryGettingTokenCount { get; set; } = 5;

        /// <summary>
        /// Each payment type starts from PaymentClientOptionDefault; replacing PaymentTypes as a
        /// whole drops all three defaults at once.
        /// </summary>
        public PayTypeClientOption PaymentTypes { get; set; } = new PayTypeClientOption
        {
            Check = PaymentClientOptionDefault.CheckPayType,
            ECheck = PaymentClientOptionDefault.ECheckPayType,
            CreditCard = PaymentClientOptionDefault.CreditCardPayType
        };

        /// <summary>
        /// Job status to the statuses a job in it may move to.
        /// </summary>
        public Dictionary<string, string[]> AvailableStatuses { get; } = new Dictionary<string, string[]>();
        /// <summary>
        /// An empty array rather than null, so it can be enumerated or searched before the options
        /// load.
        /// </summary>
        public string[] StatusesForSupportPhone { get; set; } = new string[0];

        public int OnSiteExcessiveTimeMinutes { get; set; } = 30;
        public bool IsShowingTimeSinceStatusChangeLabel { get; set; }
        public bool IsChangeStatusLimit { get; set; }
        public bool IsJhaReadOnlyOnCleared { get; set; }
        public List<string> JobPartsReadOnlyToJobTypes { get; set; } = new List<string>();

        /// <summary>
        /// Separate caps for a normal item list and for search results, 50 and 20 until the options
        /// say otherwise.
        /// </summary>
        public int JobItemsOnScreenLimit { get; set; } = 50;
        public int JobItemsSearchResultOnScreenLimit { get; set; } = 20;
        public int SystemTypesOnScreenLimitDefault { get; set; } = 50;

        /// <summary>
        /// Session length in hours, 12 unless it is set.
        /// </summary>
        public int ActiveSessionHours { get; set; } = 12;
        public bool LogOfflineTime { get; set; }

        /// <summary>
        /// The login attempt counts and the lock duration are independent values; nothing here
        /// keeps them consistent.
        /// </summary>
        public int LoginAttemptsLockNumber { get; set; } = 15;
        public int LoginAttemptsWarningNumber { get; set; } = 10;
        public int LoginDisabledMinutes { get; set; } = 30;

        public bool IsWorkOrderSummaryEnabled { get; set; }
        public bool IsWifiCheckJobEnabled { get; set; }
        public bool IsTechPortalBackgroundJobEnabled { get; set; } = true;
        public bool IsWifiConnectivityPopupEnabled { get; set; }
        public bool IsWifiCheckWithXamarinEssentialsEnabled { get; set; } = true;

        public string OfflineNotificationMessage { get; set; }
        public CocFormsSyncDaysCountModel CocFormsSyncDaysCount { get; set; } = new CocFormsSyncDaysCountModel(-4, 4);

        public bool IsEventTrackEnabled { get; set; }
        public bool IsRequestTimeOutEnabled { get; set; }
        public bool IsRequestAbortEnabled { get; set; }
        /// <summary>
        /// No initializer: this is null until assigned, so readers must check for null before
        /// looking up an endpoint.
        /// </summary>
        public ConcurrentDictionary<string, int> RequestEndpointTimeOutDictionary { get; set; }

        public bool IsUploadSiteDocument { get; set; }
        public bool IsAnrGuardEnabled { get; set; }

        /// <summary>
        /// A double, so it can hold fractional days.
        /// </summary>
        public double DaysToRemoveUnsentItems { get; set; } = 3;
        public short PartsPendingJobLevelNo { get; set; } = 32;

        public bool IsDatabaseCompactEnabled { get; set; }

        /// <summary>
        /// Set at login for the demo account.
        /// </summary>
        public bool IsDemoUser { get; set; }

        /// <summary>
        /// Entity types that go to SynchronizedWithError after their first failed send.
        /// </summary>
        public List<string> OneTimeResendEntityList { get; } = new List<string>();

        /// <summary>
        /// Stays 0 unless it is set.
        /// </summary>
        public double IosCellHeight { get; set; }
    }
}
