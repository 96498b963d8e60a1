/*
 * Turns the server's list of key/value client options into typed settings written onto the shared
 * Configuration.ClientOptions object. InitClientOptions applies every option through
 * InitConfigOptions, while InitClientOptionsForLoginScreen applies only the session length and the
 * login-lockout values. Each helper looks a setting up by exact, case-sensitive key comparison
 * with the first match winning, then parses it. Most helpers return a default when the key is
 * absent or its text does not parse. A null or empty list changes nothing.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.ClientOptions;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Resources;
using TechPortal.Extensions;
using Newtonsoft.Json;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class ClientOptionHelper
    {
        private const int RetryGettingTokenCountDefault = 5;
        private const int OnSiteExcessiveTimeDefault = 30; // Minutes
        private const int JobItemsOnScreenLimitDefault = 50;
        private const int SystemTypesOnScreenLimitDefault = 50;
        private const int JobItemsSearchResultOnScreenLimitDefault = 20;
        private const short PartsPendingJobLevelNoDefault = 32;
        private const string PardotLeadFormUrlDefault = "https://leadform.example/l/000000/form";
        private const string TrueBooleanValue = "true";
        private const string FalseBooleanValue = "false";
        private const double DaysToRemoveUnsentItemsDefault = 3;

        public const int ActiveSessionHoursDefault = 12;
        public const int LoginAttemptsLockNumberDefault = 15;
        public const int LoginDisabledMinutesDefault = 30;
        public const int LoginAttemptsWarningNumberDefault = 10;

        /// <summary>
        /// Receipt templates used when SERVICERECEIPTTEMPLATES is absent; GetEnumList hands this
        /// same static list to the configuration.
        /// </summary>
        private static readonly List<ServiceReceiptTemplate> ServiceReceiptTemplatesDefault = new List<ServiceReceiptTemplate>
        {
            ServiceReceiptTemplate.CheckSystemFunctionality,
            ServiceReceiptTemplate.MaintainSystem,
            ServiceReceiptTemplate.TelnoTorsystem,
            ServiceReceiptTemplate.ServiceRectificationsYesCheck
        };

        /// <summary>
        /// Each of these properties builds a new model on every access, so a caller that changes a
        /// returned default does not alter later ones; RSTCOMMON falls back to 15 retries with
        /// times 30 and 45.
        /// </summary>
        public static TimeRetryModel RstCommonDefaultValue => new TimeRetryModel(LoginAttemptsLockNumberDefault, 30, 45);
        public static TimeRetryModel RstChangeEmpStatusDefaultValue => new TimeRetryModel(1, 2, 3);
        public static UpcomingAppointmentModel UpcomingAppointmentsNotifications => new UpcomingAppointmentModel();
        /// <summary>
        /// Default sync window runs from -4 to 4 days, in the same from/to order as a configured
        /// COCFORMSSYNCDAYSCOUNT pair.
        /// </summary>
        public static CocFormsSyncDaysCountModel CocFormsSyncDaysCountDefaultValue => new CocFormsSyncDaysCountModel(-4, 4);

        public static void InitClientOptions(List<KeyValue> options)
        {
            // Returns before any assignment, so settings from an earlier call, or their initial
            // values, stay in place.
            if (options?.Count is null or 0)
                return;

            InitConfigOptions(options);
        }

        public static void InitClientOptionsForLoginScreen(List<KeyValue> options)
        {
            // Only the login-lockout settings and the session's length are read here; the same keys
            // are read again in InitConfigOptions, so both places must keep the same keys and defaults.
            if (options?.Count is null or 0)
                return;

            Configuration.ClientOptions.ActiveSessionHours = GetIntValue(options, key: "ACTIVESESSIONHOURS", defaultValue: ActiveSessionHoursDefault);

            // Login attempts
            Configuration.ClientOptions.LoginAttemptsLockNumber = GetIntValue(options, key: "LOGINATTEMPTSNUMBER", defaultValue: LoginAttemptsLockNumberDefault);
            Configuration.ClientOptions.LoginAttemptsWarningNumber = GetIntValue(options, key: "LOGINATTEMPTSWARNINGNUMBER", defaultValue: LoginAttemptsWarningNumberDefault);
            Configuration.ClientOptions.LoginDisabledMinutes = GetIntValue(options, key: "LOGINDISABLEDMINUTES", defaultValue: LoginDisabledMinutesDefault);
        }

        #region Common

        /// <summary>
        /// short.TryParse fails on a missing key, on non-numeric text or on a number outside -32768
        /// to 32767, such as 40000, and then the default is returned; with no default given the
        /// result is null.
        /// </summary>
        private static short? GetShortValue(List<KeyValue> list, string key, short? defaultValue = null) =>
            short.TryParse(list.FirstOrDefault(o => o.Key == key)?.Value, out var out16)
                ? out16
                : defaultValue;

        private static int GetIntValue(List<KeyValue> list, string key, int defaultValue) =>
            int.TryParse(list.FirstOrDefault(o => o.Key == key)?.Value, out var out32)
                ? out32
                : defaultValue;

        private static double GetDoubleValue(List<KeyValue> list, string key, double defaultValue) =>
            double.TryParse(list.FirstOrDefault(o => o.Key == key)?.Value, out var out64)
                ? out64
                : defaultValue;

        /// <summary>
        /// A missing key feeds the default text itself into ToBooleanOrDefault, with the same
        /// default also passed as its fallback; callers that pass no default get "true".
        /// </summary>
        private static bool GetBoolValue(List<KeyValue> list, string key, string defaultValue = TrueBooleanValue) =>
            (list.FirstOrDefault(o => o.Key == key)?.Value ?? defaultValue)
            .ToBooleanOrDefault(defaultValue);

        /// <summary>
        /// This Enum.TryParse overload is case-sensitive and also accepts numeric text; a missing
        /// key or a name that does not parse returns the default.
        /// </summary>
        private static T GetEnumValue<T>(IEnumerable<KeyValue> options, string key, T defaultValue)
            where T : struct =>
            options.FirstOrDefault(t => t.Key == key)?.Value is { } serversAvailable &&
            System.Enum.TryParse(serversAvailable, out T parsedValue)
                ? parsedValue
                : defaultValue;

        private static TimeRetryModel GetTimeRetryValue(List<KeyValue> list, string key, TimeRetryModel defaultValue)
        {
            var retryValues = GetIntegerList(list, key);

            // The value must yield exactly three integers, in the order retry count, first time,
            // second time; for example 3, 10 and 20 give numberRetry 3, timeRetry1 10 and
            // timeRetry2 20, while two or four numbers return the default.
            if (retryValues is null || retryValues.Count != 3)
            {
                return defaultValue;
            }

            return new TimeRetryModel(numberRetry: retryValues[0],
                                      timeRetry1: retryValues[1],
                                      timeRetry2: retryValues[2]);
        }

        /// <summary>
        /// Unlike the retry and sync-window readers, this accepts any number of integers and keeps
        /// them in their configured order as the notification times.
        /// </summary>
        private static UpcomingAppointmentModel GetUpcomingAppointmentsValue(List<KeyValue> list, string key, UpcomingAppointmentModel defaultValue)
        {
            var retryValues = GetIntegerList(list, key);
            if (retryValues is null)
            {
                return defaultValue;
            }

            var result = new UpcomingAppointmentModel
            {
                NotificationShowTime = retryValues
            };
            return result;
        }

        private static CocFormsSyncDaysCountModel GetCocFormsSyncDaysCountValue(List<KeyValue> list, string key, CocFormsSyncDaysCountModel defaultValue)
        {
            var retryValues = GetIntegerList(list, key);
            // Exactly two integers are required, first the start offset and then the end offset in
            // days; any other count returns the default.
            if (retryValues is null || retryValues.Count != 2)
            {
                return defaultValue;
            }

            return new CocFormsSyncDaysCountModel(fromDaysCount: retryValues[0], toDaysCount: retryValues[1]);
        }

        /// <summary>
        /// Keeps only configured names that match an entry of listStatusesConst ignoring case, and
        /// stores the entry's own spelling: "en-route" becomes "En-Route" if the array holds that
        /// spelling, while unknown names are dropped. Order and duplicates follow the
        /// configuration. When nothing matches, including when the key is missing, defaultStatuses
        /// is returned.
        /// </summary>
        private static string[] GetAvailableStatusesValue(List<KeyValue> list, string key, string[] defaultStatuses, string[] listStatusesConst)
        {
            var valuesList = GetStringList(list, key);
            var availableTechStatuses = new List<string>();

            foreach (string item in valuesList)
            {
                var availableStatus = listStatusesConst.FirstOrDefault(x => x.Equals(item, System.StringComparison.InvariantCultureIgnoreCase));

                if (!string.IsNullOrEmpty(availableStatus))
                {
                    availableTechStatuses.Add(availableStatus);
                }
            }

            return availableTechStatuses.Count > 0
                ? availableTechStatuses.ToArray()
                : defaultStatuses;
        }

        private static void GetPaymentTypes(List<KeyValue> list, string key)
        {
            var paymentTypes = GetStringList(list, key);

            // The names are taken only when the list has one entry per PaymentTypes name; any
            // other count leaves the current Check, ECheck and CreditCard values as they were,
            // with no reset to defaults.
            if (paymentTypes is not null && paymentTypes.Count() == System.Enum.GetNames(typeof(PaymentTypes)).Length)
            {
                // Positions 0, 1 and 2 map to Check, ECheck and CreditCard; the ?? fallback covers
                // a null entry or a position past the list's end.
                Configuration.ClientOptions.PaymentTypes.Check = paymentTypes.ElementAtOrDefault(0) ??
                                                                 Models.ClientOptions.PaymentClientOptionDefault.CheckPayType;
                Configuration.ClientOptions.PaymentTypes.ECheck = paymentTypes.ElementAtOrDefault(1) ??
                                                                  Models.ClientOptions.PaymentClientOptionDefault.ECheckPayType;
                Configuration.ClientOptions.PaymentTypes.CreditCard = paymentTypes.ElementAtOrDefault(2) ??
                                                                      Models.ClientOptions.PaymentClientOptionDefault.CreditCardPayType;
            }
        }

        private static List<int> GetIntegerList(List<KeyValue> list, string key)
        {
            // A missing key or a null value yields a new empty list, so callers always get a list
            // rather than null; ToIntegerList does the parsing.
            return list.FirstOrDefault(o => o.Key == key)?.Value?.ToIntegerList() ?? new List<int>();
        }

        private static List<string> GetStringList(List<KeyValue> list, string key)
        {
            // Same rule as GetIntegerList: a missing key or a null value gives an empty list,
            // never null.
            return list.FirstOrDefault(o => o.Key == key)?.Value?.ToStringList() ?? new List<string>();
        }

        /// <summary>
        /// Only a missing key or a null value yields the default; any other text is returned
        /// unchanged, without trimming or checks.
        /// </summary>
        private static string GetStringValue(List<KeyValue> list, string key, string defaultValue = default) =>
            list.FirstOrDefault(o => o.Key == key)?.Value ?? defaultValue;


        public static List<T> GetEnumList<T>(List<KeyValue> list, string key, List<T> defaultValue)
            where T : struct
        {
            var option = list.FirstOrDefault(x => x.Key == key);
            // Only the key's presence decides: a present key, whatever its value, goes through
            // ListHelper.ToEnumList, and the default is used only when the key is absent.
            return option is not null
                ? ListHelper.ToEnumList<T>(option.Value)
                : defaultValue;
        }

        /// <summary>
        /// Expects a JSON object whose property names become the keys; for example {"a": 5} with
        /// TValue int gives one entry, a = 5.
        /// </summary>
        public static TDictionary GetDictionaryValue<TDictionary, TValue>(List<KeyValue> list, string key, TDictionary defaultValue)
            where TDictionary : class, IDictionary<string, TValue>
        {
            TDictionary json = default;

            // The finally block sets the default when the value is missing, deserializes to
            // null or is not valid JSON.
            try
            {
                var value = list.FirstOrDefault(x => x.Key == key)?.Value;
                if (value is not null)
                {
                    json = JsonConvert.DeserializeObject<TDictionary>(value);
                }
            }
            catch (JsonException)
            {
                // Json.NET raises JsonException subtypes for both malformed text and JSON of the
                // wrong shape; exceptions of other types are not caught and leave the method.
                json = null;
            }
            finally
            {
                json ??= defaultValue;
            }

            return json;
        }

        #endregion Common

        #region Config

        /// <summary>
        /// Assignments run top to bottom on the shared settings object. Each call rewrites the
        /// settings from the given list, falling back to defaults for missing keys. PaymentTypes is
        /// the exception: it changes only when PAYTYPES has the expected count.
        /// </summary>
        private static void InitConfigOptions(List<KeyValue> options)
        {
            // GetBoolValue without a default treats a missing key as "true", so these features
            // stay on unless the server turns them off.
            Configuration.ClientOptions.AllowCoc = GetBoolValue(options, key: "COCFUNC");
            Configuration.ClientOptions.AllowCsNo = GetBoolValue(options, key: "CSNOFUNC");
            Configuration.ClientOptions.AllowEditSite = GetBoolValue(options, key: "EDITSITE");
            Configuration.ClientOptions.AllowUpdateContact = GetBoolValue(options, key: "UPDCONTACT");
            Configuration.ClientOptions.AllowUpdateZone = GetBoolValue(options, key: "UPDZONE");
            Configuration.ClientOptions.AllowInventory = GetBoolValue(options, key: "ALLOWINVENTORY", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.AllowReassignJob = GetBoolValue(options, key: "ALLOWREASSIGNJOB", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.AllowPto = GetBoolValue(options, key: "ALLOWPTO");

            Configuration.ClientOptions.AllowApplyPayment = GetBoolValue(options, key: "ALLOWAPPLYPAYMENT", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.AllowSavePayment = GetBoolValue(options, key: "ALLOWSAVEPAYMENT", defaultValue: FalseBooleanValue);

            Configuration.ClientOptions.AllowChangeDiscount = GetBoolValue(options, key: "ALLOWEDITDISCOUNT", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.AllowCreateJobSystems = GetStringList(options, key: "ALLOWCREATEJOBSYSTEMS");

            Configuration.ClientOptions.IsSendDebugDataIsVisible = GetBoolValue(options, key: "SENDDEBUGDATAISVISIBLE", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.IsPardotLeadFormVisible = GetBoolValue(options, key: "PARDOTLEADFORMISVISIBLE", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.IsVendorSupportLinksEnabled = GetBoolValue(options, key: "ISVENDORSUPPORTLINKSENABLED");
            Configuration.ClientOptions.PardotLeadFormUrl = GetStringValue(options, key: "PARDOTLEADFORMURL", defaultValue: PardotLeadFormUrlDefault);

            Configuration.ClientOptions.IsAppointmentsEnabled = GetBoolValue(options, key: "APPOINTMENTSAREENABLED", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.TimeCardsSystem = GetEnumValue(options, key: "TIMECARDSSYSTEM", defaultValue: TimeCardsSystem.TechPortal);

            Configuration.ClientOptions.RstCommon = GetTimeRetryValue(options, key: "RSTCOMMON", RstCommonDefaultValue);
            Configuration.ClientOptions.RstChangeEmpStatus = GetTimeRetryValue(options, key: "RSTCHANGEEMPSTATUS", RstChangeEmpStatusDefaultValue);

            Configuration.ClientOptions.UpcomingApointmentNotificationTiming = GetUpcomingAppointmentsValue(options, key: "UPCOMINGAPPOINTMENTSTIMING", UpcomingAppointmentsNotifications);

            Configuration.ClientOptions.DaysThatAppointmentsShouldStayVisible = GetIntValue(options, key: "DAYSTHATAPPOINTMENTSSHOULDSTAYVISIBLE", defaultValue: 3);

            Configuration.ClientOptions.DisplayCommentsPublicSwitch = GetBoolValue(options, key: "COMMENTSPUBLICSWITCH", defaultValue: TrueBooleanValue);
            Configuration.ClientOptions.DefaultCommentsPublicValue = GetBoolValue(options, key: "COMMENTISPUBLIC", defaultValue: TrueBooleanValue);
            Configuration.ClientOptions.CommentPublicToCustomerTypes = GetStringList(options, key: "COMMENTSPUBLICTOCUSTYPES");

            Configuration.ClientOptions.ServiceReceiptTemplates = GetEnumList(options, "SERVICERECEIPTTEMPLATES", ServiceReceiptTemplatesDefault);

            Configuration.ClientOptions.AllowBillingItems = GetBoolValue(options, key: "ALLOWBILLINGITEMS", defaultValue: TrueBooleanValue);

            Configuration.ClientOptions.AllowFireWatch = GetBoolValue(options, key: "FIREWATCH", defaultValue: FalseBooleanValue);

            // No default is passed, so this stays null when the key is missing or its text is not
            // a short number.
            Configuration.ClientOptions.JobStatusLevelNo = GetShortValue(options, key: "FLWUPBYSALESJOBLEVELNO");
            Configuration.ClientOptions.OverlapNonProdActivitiesReasonId = GetIntegerList(options, key: "OVERLAPJOBBYTIMEOFFID");

            // The fallback 5 goes both to the parser and after ??, so the property gets 5 when the
            // text does not parse.
            Configuration.ClientOptions.RetryGettingTokenCount = GetShortValue(options, key: "RETRYGETTINGTOKENCOUNT", RetryGettingTokenCountDefault) ?? RetryGettingTokenCountDefault;

            GetPaymentTypes(options, key: "PAYTYPES");

            // Statuses
            Configuration.ClientOptions.AvailableStatuses.Clear();
            // The collection is cleared first, so repeated calls rebuild the five entries rather
            // than adding the same keys again. Without configuration, the defaults chain Assigned
            // to En-Route, En-Route to On-site and On-site to Cleared.
            Configuration.ClientOptions.AvailableStatuses.Add("Assigned", GetAvailableStatusesValue(options, key: "STATUSESFORASSIGNED", defaultStatuses: new[] { "En-Route" }, TechJobHelper.JobStatusPriorityOrderArray));
            Configuration.ClientOptions.AvailableStatuses.Add("En-Route", GetAvailableStatusesValue(options, key: "STATUSESFORENROUTE", defaultStatuses: new[] { "On-site" }, TechJobHelper.JobStatusPriorityOrderArray));
            Configuration.ClientOptions.AvailableStatuses.Add("On-site", GetAvailableStatusesValue(options, key: "STATUSESFORONSITE", defaultStatuses: new[] { "Cleared" }, TechJobHelper.JobStatusPriorityOrderArray));
            // Reads AllowReassignJob, which is set earlier in this method, so that line must stay
            // above this one: the default is Assigned when the flag is true, otherwise an empty
            // array.
            Configuration.ClientOptions.AvailableStatuses.Add("Cleared", GetAvailableStatusesValue(options, key: "STATUSESFORCLEARED", defaultStatuses: Configuration.ClientOptions.AllowReassignJob ? new[] { "Assigned" } : System.Array.Empty<string>(), TechJobHelper.JobStatusPriorityOrderArray));
            Configuration.ClientOptions.AvailableStatuses.Add("Recalled", GetAvailableStatusesValue(options, key: "STATUSESFORRECALLED", defaultStatuses: new[] { "Recalled" }, TechJobHelper.JobStatusPriorityOrderArray));
            // Names are matched against TechJobHelper.JobStatuses rather than the priority-order
            // array, and the default is empty.
            Configuration.ClientOptions.StatusesForSupportPhone = GetAvailableStatusesValue(options, key: "STATUSESFORSUPPORTPHONE", defaultStatuses: System.Array.Empty<string>(), TechJobHelper.JobStatuses);

            // Text outside the short range, or not a number, falls back to 30 minutes.
            Configuration.ClientOptions.OnSiteExcessiveTimeMinutes = GetShortValue(options, key: "ONSITEEXCESSIVETIME", defaultValue: OnSiteExcessiveTimeDefault) ?? OnSiteExcessiveTimeDefault;

            Configuration.ClientOptions.IsShowingTimeSinceStatusChangeLabel = GetBoolValue(options, key: "SHOWCHANGETIMEINLIST", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.IsChangeStatusLimit = GetBoolValue(options, key: "CHANGESTATUSLIMITINONEMIN", defaultValue: FalseBooleanValue);

            Configuration.ClientOptions.AllowIncompletePartsPendingStatuses = GetBoolValue(options, key: "INCOMPLETEPARTSPENDING", defaultValue: FalseBooleanValue);

            Configuration.ClientOptions.IsJhaReadOnlyOnCleared = GetBoolValue(options, key: "JHAREADONLYONCLEARED", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.JobPartsReadOnlyToJobTypes = GetStringList(options, key: "JOBPARTSREADONLYTOJOBTYPES");

            // These limits are parsed as short, so any configured limit above 32767 falls back to
            // the default.
            Configuration.ClientOptions.JobItemsOnScreenLimit = GetShortValue(options, key: "ONSCREENJOBITEMSLIMIT", defaultValue: JobItemsOnScreenLimitDefault) ?? JobItemsOnScreenLimitDefault;
            Configuration.ClientOptions.JobItemsSearchResultOnScreenLimit = GetShortValue(options, key: "SEARCHJOBITEMSLIMIT", defaultValue: JobItemsSearchResultOnScreenLimitDefault) ?? JobItemsSearchResultOnScreenLimitDefault;
            Configuration.ClientOptions.SystemTypesOnScreenLimitDefault = GetShortValue(options, key: "SYSTEMTYPESONSCREENLIMITDEFAULT", defaultValue: SystemTypesOnScreenLimitDefault) ?? SystemTypesOnScreenLimitDefault;

            // Security
            Configuration.ClientOptions.ActiveSessionHours = GetIntValue(options, key: "ACTIVESESSIONHOURS", defaultValue: ActiveSessionHoursDefault);
            Configuration.ClientOptions.LogOfflineTime = GetBoolValue(options, key: "LOGOFFLINETIME", defaultValue: FalseBooleanValue);

            // Login attempts
            Configuration.ClientOptions.LoginAttemptsLockNumber = GetIntValue(options, key: "LOGINATTEMPTSNUMBER", defaultValue: LoginAttemptsLockNumberDefault);
            Configuration.ClientOptions.LoginAttemptsWarningNumber = GetIntValue(options, key: "LOGINATTEMPTSWARNINGNUMBER", defaultValue: LoginAttemptsWarningNumberDefault);
            Configuration.ClientOptions.LoginDisabledMinutes = GetIntValue(options, key: "LOGINDISABLEDMINUTES", defaultValue: LoginDisabledMinutesDefault);

            Configuration.ClientOptions.IsWorkOrderSummaryEnabled = GetBoolValue(options, key: "ISWORKORDERSUMMARYENABLED", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.IsWifiCheckJobEnabled = GetBoolValue(options, key: "ISWIFICHECKJOBENABLED", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.IsTechPortalBackgroundJobEnabled = GetBoolValue(options, key: "ISTECHPORTALBACKGROUNDJOBENABLED");

            Configuration.ClientOptions.IsWifiConnectivityPopupEnabled = GetBoolValue(options, key: "ISWIFICONNECTIVITYPOPUPENABLED", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.IsWifiCheckWithXamarinEssentialsEnabled = GetBoolValue(options, key: "ISWIFICHECKWITHXAMARINESSENTIALSENABLED");

            Configuration.ClientOptions.OfflineNotificationMessage = GetStringValue(options, key: "OFFLINENOTIFICATIONMESSAGE", defaultValue: Texts.OfflineMessage);
            Configuration.ClientOptions.CocFormsSyncDaysCount = GetCocFormsSyncDaysCountValue(options, key: "COCFORMSSYNCDAYSCOUNT", CocFormsSyncDaysCountDefaultValue);

            Configuration.ClientOptions.IsEventTrackEnabled = GetBoolValue(options, key: "ISEVENTTRACKENABLED", defaultValue: FalseBooleanValue);

            Configuration.ClientOptions.IsRequestTimeOutEnabled = GetBoolValue(options, key: "ISREQUESTTIMEOUTS", defaultValue: FalseBooleanValue);
            Configuration.ClientOptions.IsRequestAbortEnabled = GetBoolValue(options, key: "ISREQUESTABORT", defaultValue: FalseBooleanValue);
            // The REQUESTTIMEOUTS JSON object is read into a ConcurrentDictionary; a missing
            // value, null JSON or invalid JSON yields the
            // Configuration.DefaultRequestTimeOutDictionary instance itself.
            Configuration.ClientOptions.RequestEndpointTimeOutDictionary = GetDictionaryValue<ConcurrentDictionary<string, int>, int>(options, key: "REQUESTTIMEOUTS", Configuration.DefaultRequestTimeOutDictionary);

            Configuration.ClientOptions.IsUploadSiteDocument = GetBoolValue(options, key: "ISUPLOADSITEDOCUMENT", defaultValue: FalseBooleanValue);

            Configuration.ClientOptions.IsAnrGuardEnabled = GetBoolValue(options, key: "ISANRGUARD", defaultValue: FalseBooleanValue);

            // double.TryParse follows the current culture, so a fractional value such as 0.5 days
            // must use that culture's decimal separator.
            Configuration.ClientOptions.DaysToRemoveUnsentItems = GetDoubleValue(options, key: "DAYSUNSENTITEMS", defaultValue: DaysToRemoveUnsentItemsDefault);
            Configuration.ClientOptions.PartsPendingJobLevelNo = GetShortValue(options, key: "PARTSPENDINGJOBLEVELNO", defaultValue: PartsPendingJobLevelNoDefault) ?? PartsPendingJobLevelNoDefault;

            Configuration.ClientOptions.IsDatabaseCompactEnabled = GetBoolValue(options, key: "ISDBCOMPACT", defaultValue: FalseBooleanValue);
        }

        #endregion Config
    }
}
