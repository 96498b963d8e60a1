/*
 * Serves as the shared base for the app's service clients. It builds the identity query string
 * (employee, branch, role, device and app version) from the current `App` state each time it is
 * read. It also holds two static `HttpClient` instances, each created on first use by the same
 * factory with a JSON Accept header and the environment base address. `UpdateToken` puts the
 * bearer token on the main client and not on the ping client. By default no request tracking is
 * done: subclasses override `GetTrackRecord` and `SaveTrackRecord` to add it.
 */
namespace TelnoTor.Mobile.MelleMex.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using Fusillade;
    using TelnoTor.Mobile.MelleMex.Models.SQL;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents base request client class.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [ExcludeFromCodeCoverage]
    public abstract class BaseClient
    {
        #region Fields

        protected const string DateFormat2 = "MM/dd/yyyy";

        // Instance of HttpClient which must be reused
        private static HttpClient? _httpClient;

        // Instance of HttpClient which is using for ping web resources (priority lower than for HttpClient)
        private static HttpClient? _pingHttpClient;
        #endregion

        #region Properties

        /// <summary>
        /// Instance field rather than constant, so a subclass can change the date pattern it sends.
        /// </summary>
        protected string dateFormat = "yyyy-MM-dd";

        protected string MachineOs => App.DeviceOS;

        protected string DevicePhone => App.DevicePhone;

        protected int EmpNo => App.empNo;

        protected int BranchNo => App.empBranchNo;

        protected string RoleId => App.Tech?.role ?? string.Empty;

        protected string EmpId
        {
            get
            {
                // Falls back to "0" when `Tech` is null or its `emp_id` is null or empty, so the
                // `empId` parameter never goes out blank.
                return string.IsNullOrEmpty(App.Tech?.emp_id)
                           ? "0"
                           : App.Tech?.emp_id;
            }
        }

        protected string GuidString => "YOUR_GUID_STRING";

        protected virtual string AppVersion => Xamarin.Forms.DependencyService.Get<IInfoService>().AppVersionCode.ToString();

        #endregion

        #region Query Parameters

        /// <summary>
        /// The placeholder order {0}..{7} must match the argument order in
        /// `BaseQueryParamsToService`. Values are inserted as their plain `ToString` text.
        /// </summary>
        protected string BaseQueryParamsToServiceTemplate = "?empNo={0}&empId={1}&branchNo={2}&roleId={3}&guidString={4}&MachineOS={5}&devicePhone={6}&appVersion={7}";

        /// <summary>
        /// Rebuilt on every read, so it follows later changes to `App` state such as a new `Tech`.
        /// For example, `EmpNo` 12, no `Tech` and branch 3 give
        /// "?empNo=12&amp;empId=0&amp;branchNo=3&amp;roleId=&amp;..." followed by the remaining
        /// values.
        /// </summary>
        protected string BaseQueryParamsToService =>
           string.Format(
                   BaseQueryParamsToServiceTemplate,
                   EmpNo,
                   EmpId,
                   BranchNo,
                   RoleId,
                   GuidString,
                   MachineOs,
                   DevicePhone,
                   AppVersion);

        protected string GeoQuery = "&longitude={0}&latitude={1}";

        /// <summary>
        /// The invariant culture keeps '.' as the decimal separator on every device locale. For
        /// example, -73.5 and 40.25 become "&amp;longitude=-73.5&amp;latitude=40.25".
        /// </summary>
        protected string GetGeoQuery(double longitude, double latitude) => string.Format(System.Globalization.CultureInfo.InvariantCulture, GeoQuery, longitude, latitude);

        protected string RequestToService = "{0}{1}{2}";

        #endregion

        #region HTTPClient

        /// <summary>
        /// Created on first read and then kept for the life of the process. Because it is static,
        /// every subclass shares this one instance and its headers.
        /// </summary>
        protected static HttpClient HttpClient => _httpClient ??= CreateHttpClient();

        protected static HttpClient PingHttpClient => _pingHttpClient ??= CreateHttpClient();

        protected static string MediaTypeJson = "application/json";

        /// <summary>
        /// Returning null here and a completed task below means the base class tracks no requests.
        /// </summary>
        protected virtual RequestTrackRecordModel? GetTrackRecord(string methodName) => null;

        protected virtual Task SaveTrackRecord(RequestTrackRecordModel model) => Task.FromResult(model);
        #endregion

        #region Create HttpClient

        /// <summary>
        /// Create http client method.
        /// </summary>
        /// <returns></returns>
        protected static HttpClient CreateHttpClient() => CreateHttpClient(MediaTypeJson);

        /// <summary>
        /// Create http client method for current type.
        /// </summary>
        /// <param name="mediaType">Media Type.</param>
        /// <returns>Http client.</returns>
        protected static HttpClient CreateHttpClient(string mediaType)
        {
            // Each request passes through the custom handler, set to user-initiated priority,
            // before it reaches the platform `HttpClientHandler`.
            HttpClient httpClient = new HttpClient(new TechPortalHttpMessageHandler(
                    new HttpClientHandler(),
                    Priority.UserInitiated))
            {
                // The address is read once, when the client is created. Later changes to the
                // environment settings do not reach a client that is already cached.
                BaseAddress = new Uri(App.EnvironmentSettings?.Url ?? @"https://techportal.example/TechPortalGEN2/"),
                // Increase max response caused When UserOdataService::GetUserOdataAsync(): problem with
                // getting http responce. The serialized JSON object is 26,455,567, which exceeds the limit of
                // 4,294,967,295 bytes.
                MaxResponseContentBufferSize = 2147483647,
            };

            // Clearing the Accept header first leaves the given media type as its only value.
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(mediaType));

            return httpClient;
        }

        /// <summary>
        /// Update authorization token.
        /// </summary>
        /// <param name="defaultToken"></param>
        public static void UpdateToken(string defaultToken = "")
        {
            // Reading `HttpClient` here creates the client if it does not exist yet. The access
            // token of `Tech` wins, and `defaultToken` is used when `Tech` or its token is null.
            // The ping client never receives this header.
            HttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(
                                "Bearer",
                                App.Tech?.AccessToken ?? defaultToken);
        }

        #endregion
    }
}
