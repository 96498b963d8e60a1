/*
 * Calls the utilities endpoints under "api/Utilities.svc/" through the request helpers of
 * `TechMobileClient`. It reports an offline period with UTC start and end times plus the device's
 * current UTC offset in minutes. It also fetches the help guide URL, returning an empty string on
 * failure, and the list of vendor support links.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Helper;
using TechPortal.Common.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    [AppMethodExecutionTimersAttrib(checkMethodTimers: true)]
    [ExcludeFromCodeCoverage]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class UtilitiesServiceClient : TechMobileClient, IUtilitiesServiceClient
    {
        protected override string ApiUrl => "api/Utilities.svc/";

        /// <summary>
        /// Send offline method call to logging service
        /// </summary>
        /// <param name="offlineModeLocal">OfflineMode parametrs</param>
        /// <returns></returns>
        public async Task LogOfflineAsync(OfflineModeLocal offlineModeLocal)
        {
            // The offset is taken for the current moment, not for the offline period, so a
            // daylight-saving change in between is not reflected.
            var offset = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
            // `ConvertTimeToUtc` treats an unspecified-kind date as local time before converting
            // it.
            var startTime = System.TimeZoneInfo.ConvertTimeToUtc(offlineModeLocal.OfflineStartDate).ToTransferDateTimeString();
            var endTime = System.TimeZoneInfo.ConvertTimeToUtc(offlineModeLocal.OfflineEndDate).ToTransferDateTimeString();
            // Hours and minutes share a sign. For example, an offset of -05:30 gives -5 * 60 + -30
            // = -330.
            var offsetMinutes = offset.Hours * 60 + offset.Minutes;
            var parameters = $"&empNo={offlineModeLocal.EmpNo}&startTime={startTime}&endTime={endTime}&offsetMinutes={offsetMinutes}";
            // Only the tracking values go in this separate string. The employee number travels in
            // `parameters` instead.
            var requestTrackParameters = $"?guidString={GuidString}&MachineOS={MachineOs}&devicePhone={DevicePhone}&appVersion={AppVersion}";
            await GetObjectFromService<ApiResponse<bool>>("LogOffline", parameters, string.Empty, requestTrackParameters);
        }

        /// <summary>
        /// Get tech help guide url from vendor support links
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetTechHelpGuideUrlAsync()
        {
            ApiResponse<string>? response = await GetObjectFromService<ApiResponse<string>>("GetTechHelpGuideUrl", string.Empty);
            // Returns an empty string on a null response or on any response whose `IsSuccess` is
            // not true.
            return response?.IsSuccess == true ? response.Result : string.Empty;
        }

        public Task<List<VendorSupportLinkModel>> GetVendorSupportLinksAsync()
        {
            return GetListFromServiceAsync<VendorSupportLinkModel>("GetVendorSupportLink");
        }
    }
}
