/*
 * Gathers the string keys of the client options as public constants, so callers share one spelling
 * for each key instead of repeating literals. Every value is upper-case text, and no two values
 * are the same. Because they are const, the strings are copied into each compiled caller, so a
 * changed value reaches other assemblies only once those assemblies are rebuilt.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    /// <summary>
    /// A static class with only constants: it holds no state, needs no setup and cannot be
    /// instantiated, so the keys can be read in any order.
    /// </summary>
    public static class ClientOptionsKeys
    {
        /// <summary>
        /// Several constant names differ from their values, as here with Coc and CsNo, whose values
        /// end in FUNC; search for a key by its value, not by the member name.
        /// </summary>
        public const string Coc = "COCFUNC";
        public const string CsNo = "CSNOFUNC";
        public const string EditSite = "EDITSITE";
        public const string UpdateContact = "UPDCONTACT";
        public const string UpdateZone = "UPDZONE";
        public const string Inventory = "ALLOWINVENTORY"; // ALLOWINVENTORY
        public const string ReassignJob = "ALLOWREASSIGNJOB"; // ALLOWREASSIGNJOB
        public const string AllowBillingItems = "ALLOWBILLINGITEMS";
        public const string RSTCommon = "RSTCOMMON"; // RSTCOMMON
        public const string RSTChangeEmpStatus = "RSTCHANGEEMPSTATUS"; // RSTCHANGEEMPSTATUS
        public const string UpcomingAppointmentsTiming = "UPCOMINGAPPOINTMENTSTIMING";
        public const string Pto = "ALLOWPTO"; // ALLOWPTO
        public const string ApplyPayment = "ALLOWAPPLYPAYMENT"; // ALLOWAPPLYPAYMENT
        public const string SavePayment = "ALLOWSAVEPAYMENT"; // ALLOWSAVEPAYMENT
        public const string TimeCardsSystem = "TIMECARDSSYSTEM";
        /// <summary>
        /// The five AvailableStatusesFor keys below differ only in the status word after
        /// STATUSESFOR, so a key for another status follows the same pattern.
        /// </summary>
        public const string AvailableStatusesForAssigned = "STATUSESFORASSIGNED"; // STATUSESFORASSIGNED
        public const string AvailableStatusesForEnRoute = "STATUSESFORENROUTE"; // STATUSESFORENROUTE
        public const string AvailableStatusesForOnSite = "STATUSESFORONSITE"; // STATUSESFORONSITE
        public const string AvailableStatusesForCleared = "STATUSESFORCLEARED"; // STATUSESFORCLEARED
        public const string AvailableStatusesForRecalled = "STATUSESFORRECALLED"; // STATUSESFORRECALLED
        public const string AllowEventDescription = "ALLOWEVENTDESCRIPTION";
        public const string DisplayCommentsPublicSwitch = "COMMENTSPUBLICSWITCH";
        public const string DaysThatAppointmentsShouldStayVisible = "DAYSTHATAPPOINTMENTSSHOULDSTAYVISIBLE";
        public const string CommentIsPublicValue = "COMMENTISPUBLIC";
        public const string CommentPublicToCustomerTypes = "COMMENTSPUBLICTOCUSTYPES";
        public const string ServiceReceiptTemplates = "SERVICERECEIPTTEMPLATES";
        public const string FlwUpBySalesJobLevelNo = "FLWUPBYSALESJOBLEVELNO";
        public const string PayTypes = "PAYTYPES";
        public const string OverlapJobByTimeOffId = "OVERLAPJOBBYTIMEOFFID";
        public const string StatusesForSupportPhone = "STATUSESFORSUPPORTPHONE";
        public const string RetryGettingTokenCount = "RETRYGETTINGTOKENCOUNT";
        /// <summary>
        /// Inside this class the simple name FireWatch binds to this constant, not to the FireWatch
        /// class in the same namespace; code placed here that needs the class must qualify it.
        /// </summary>
        public const string FireWatch = "FIREWATCH";

        /// <summary>
        /// ChangeDiscount maps to a value with EDIT, not CHANGE, in it, so renaming the member
        /// leaves the key unchanged.
        /// </summary>
        public const string ChangeDiscount = "ALLOWEDITDISCOUNT"; // ALLOWEDITDISCOUNT
        public const string CreateJobSystems = "ALLOWCREATEJOBSYSTEMS"; // ALLOWCREATEJOBSYSTEMS
        public const string IsSendDebugDataIsVisible = "SENDDEBUGDATAISVISIBLE"; // SENDDEBUGDATAISVISIBLE
        public const string IsPardotLeadFormVisible = "PARDOTLEADFORMISVISIBLE"; // PARDOTLEADFORMISVISIBLE
        public const string IsVendorSupportLinksEnabled = "ISVENDORSUPPORTLINKSENABLED"; // ISVENDORSUPPORTLINKSENABLED
        public const string PardotLeadFormUrl = "PARDOTLEADFORMURL"; // PARDOTLEADFORMURL
        public const string IsAppointmentsEnabled = "APPOINTMENTSAREENABLED"; // APPOINTMENTSAREENABLED
        public const string OnSiteExcessiveTime = "ONSITEEXCESSIVETIME"; // ONSITEEXCESSIVETIME
        public const string IsShowingTimeSinceStatusChangeLabel = "SHOWCHANGETIMEINLIST"; // SHOWCHANGETIMEINLIST
        /// <summary>
        /// The value carries INONEMIN, which the member name IsChangeStatusLimit leaves out.
        /// </summary>
        public const string IsChangeStatusLimit = "CHANGESTATUSLIMITINONEMIN"; // CHANGESTATUSLIMITINONEMIN
        public const string SiteNoteDefaultEndTime = "SITENOTEDEFAULTENDTIME"; // SITENOTEDEFAULTENDTIME
        public const string IncompleteAndPartsPending = "INCOMPLETEPARTSPENDING"; // INCOMPLETEPARTSPENDING
        public const string JhaReadOnlyOnCleared = "JHAREADONLYONCLEARED"; // JHAREADONLYONCLEARED
        public const string JobPartsReadOnlyToJobTypes = "JOBPARTSREADONLYTOJOBTYPES"; // JOBPARTSREADONLYTOJOBTYPES
        /// <summary>
        /// The two item limits use values whose word order differs from their member names:
        /// ONSCREEN and SEARCH come first.
        /// </summary>
        public const string JobItemsOnScreenLimit = "ONSCREENJOBITEMSLIMIT"; // ONSCREENJOBITEMSLIMIT
        public const string JobItemsSearchResultOnScreenLimit = "SEARCHJOBITEMSLIMIT"; // SEARCHJOBITEMSLIMIT
        public const string SystemTypesOnScreenLimitDefault = "SYSTEMTYPESONSCREENLIMITDEFAULT"; // SYSTEMTYPESONSCREENLIMITDEFAULT
        public const string ActiveSessionHours = "ACTIVESESSIONHOURS"; // ACTIVESESSIONHOURS
        public const string LogOfflineTime = "LOGOFFLINETIME"; // LOGOFFLINETIME
        /// <summary>
        /// LoginAttemptsLockNumber maps to LOGINATTEMPTSNUMBER without LOCK, while the warning key
        /// below does carry WARNING.
        /// </summary>
        public const string LoginAttemptsLockNumber = "LOGINATTEMPTSNUMBER"; // LOGINATTEMPTSNUMBER
        public const string LoginAttemptsWarningNumber = "LOGINATTEMPTSWARNINGNUMBER"; // LOGINATTEMPTSWARNINGNUMBER
        public const string LoginDisabledMinutes = "LOGINDISABLEDMINUTES"; // LOGINDISABLEDMINUTES
        public const string IsWorkOrderSummaryEnabled = "ISWORKORDERSUMMARYENABLED"; // ISWORKORDERSUMMARYENABLED
        public const string IsWifiCheckJobEnabled = "ISWIFICHECKJOBENABLED"; // ISWIFICHECKJOBENABLED
        public const string IsTechPortalBackgroundJobEnabled = "ISTECHPORTALBACKGROUNDJOBENABLED"; // ISTECHPORTALBACKGROUNDJOBENABLED
        public const string IsWifiCheckWithXamarinEssentialsEnabled = "ISWIFICHECKWITHXAMARINESSENTIALSENABLED";
        public const string IsWifiConnectivityPopupEnabled = "ISWIFICONNECTIVITYPOPUPENABLED";
        public const string OfflineNotificationMessage = "OFFLINENOTIFICATIONMESSAGE"; // OFFLINENOTIFICATIONMESSAGE
        public const string CocFormsSyncDaysCount = "COCFORMSSYNCDAYSCOUNT"; // COCFORMSSYNCDAYSCOUNT
        public const string IsEventTrackEnabled = "ISEVENTTRACKENABLED"; // ISEVENTTRACKENABLED
        /// <summary>
        /// IsRequestTimeOutEnabled and RequestEndpointTimeOutDictionary have values that differ
        /// only by the IS prefix, so a slip between ISREQUESTTIMEOUTS and REQUESTTIMEOUTS selects
        /// the other option.
        /// </summary>
        public const string IsRequestTimeOutEnabled = "ISREQUESTTIMEOUTS"; // ISREQUESTTIMEOUTS
        public const string IsRequestAbortEnabled = "ISREQUESTABORT"; // ISREQUESTABORT
        public const string RequestEndpointTimeOutDictionary = "REQUESTTIMEOUTS"; // REQUESTTIMEOUTS
        public const string IsUploadSiteDocument = "ISUPLOADSITEDOCUMENT"; // ISUPLOADSITEDOCUMENT
        public const string IsAnrGuardEnabled = "ISANRGUARD"; // ISANRGUARD
        /// <summary>
        /// The value DAYSUNSENTITEMS does not contain the word REMOVE from the member name.
        /// </summary>
        public const string DaysToRemoveUnsentItems = "DAYSUNSENTITEMS"; // DAYSUNSENTITEMS
        public const string PartsPendingJobLevelNo = "PARTSPENDINGJOBLEVELNO"; // PARTSPENDINGJOBLEVELNO
        /// <summary>
        /// ISDBCOMPACT shortens DATABASE to DB, so a search for DATABASE will not find this key.
        /// </summary>
        public const string IsDatabaseCompactEnabled = "ISDBCOMPACT";
    }
}
