/*
 * Fetches job messages, environments, customer e-mail addresses, time-off appointments, reports,
 * document codes, business options and inspection documents from the technician service. Every
 * method builds an ampersand-prefixed query string and passes it to one of the inherited fetch
 * helpers. Most calls pass only an action name, but the initial and clear job-message calls and
 * the report call put ApiUrl in front themselves. The initial and clear job-message calls use
 * GetSafeListFromService, which hands back a TpApiResponse wrapper instead of a bare list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers.Translation;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class MiscServiceClient : TechMobileClient, IMiscServiceClient
    {
        /// <summary>
        /// langId is the app language enum cast to its number, so the service receives a numeric id
        /// rather than the enum name. The other two job-message calls send the language the same
        /// way.
        /// </summary>
        public async Task<TpApiResponse<List<string>>> GetInitialMessages(int jobNo, int siteNo, int custNo) =>
            (await GetSafeListFromService<string>($"{ApiUrl}GetInitialJobMessages",
                    $"&jobNo={jobNo}&siteNo={siteNo}&custNo={custNo}&langId={(int)LanguageHelper.GetAppLanguage()}"));

        public async Task<List<string>> GetTimeoutJobMessages(int jobNo, int siteNo, int custNo) =>
            await GetListFromService<string>("GetTimeoutJobMessages", $"&jobNo={jobNo}&siteNo={siteNo}&custNo={custNo}&langId={(int)LanguageHelper.GetAppLanguage()}");

        public async Task<TpApiResponse<List<string>>> GetClearJobMessages(int jobNo, int siteNo, int custNo) =>
            (await GetSafeListFromService<string>($"{ApiUrl}GetClearJobMessages",
                $"&jobNo={jobNo}&siteNo={siteNo}&custNo={custNo}&langId={(int)LanguageHelper.GetAppLanguage()}"));

        /// <summary>
        /// This action path carries an "api/" prefix, and the ApiResponse wrapper is handed to the
        /// caller unopened.
        /// </summary>
        public Task<ApiResponse<AppVersionInfo>> GetAppVersionInfo(int version) =>
            GetObjectFromService<ApiResponse<AppVersionInfo>>("api/GetAppVersionInfo", $"&version={version}");

        public async Task<List<EnvironmentSettingsModel>> GetEnvironments() =>
            await GetListFromService<EnvironmentSettingsModel>("GetEnvironments");

        public Task<List<string>> GetCustomerEmailAddresses(int custNo) =>
            GetListFromService<string>("GetCustomerEmailAddresses", $"&custNo={custNo}");

        public async Task<List<string>> GetCustomerEmailAddressesBySiteNo(int custNo, int siteNo) =>
            await GetListFromService<string>("GetCustomerEmailAddressesBySiteNo", $"&custNo={custNo}&siteNo={siteNo}");

        public async Task<List<TechMessage>> GetUnreadP1Messages() =>
            await GetListFromService<TechMessage>("GetUnreadP1Messages");

        /// <summary>
        /// Sends only a start date: the device's local date at midnight. dateFormat and the
        /// invariant culture keep the digits and separators the same on any device locale, as they
        /// also do in the date-range call below.
        /// </summary>
        public async Task<List<TimeOffAppointmentModel>> GetTimeOffAppointmens() =>
            await GetListFromService<TimeOffAppointmentModel>("GetTimeOffAppointments", $"&startDate={DateTime.Now.Date.ToString(dateFormat, CultureInfo.InvariantCulture)}");

        public Task<List<TimeOffAppointmentModel>> GetTimeOffAppointmentsByDateRange(DateTime startDate,
            DateTime endDate)
        {
            return GetListFromService<TimeOffAppointmentModel>("GetTimeOffAppointmentsByDateRange",
                "&startDate=" + startDate.ToString(dateFormat, CultureInfo.InvariantCulture)
              + "&endDate=" + endDate.ToString(dateFormat, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Interpolation writes the enum member's name, not its number, into reportName. The raw
        /// bytes are returned as they come back from GetFromServiceAsync.
        /// </summary>
        public async Task<byte[]> GetSsrsReport(int jobNo, SsrsReportType reportType, string reportMode) =>
                await GetFromServiceAsync<byte[]>($"{ApiUrl}api/GetSsrsReport", 
                    $"&jobNo={jobNo}&reportName={reportType}&reportMode={reportMode}");

        /// <summary>
        /// changedDate is turned into text by TimeHelper.ToTransferDateTimeString, the same
        /// conversion GetBusinessOptions uses, so both calls send dates in one format. The list is
        /// read as a single object through GetObjectFromService rather than through
        /// GetListFromService.
        /// </summary>
        public async Task<List<DocumentCodeModel>> GetDocCodes(DateTime changedDate) =>
            await GetObjectFromService<List<DocumentCodeModel>>("GetDocumentCodes", 
                $"&changedDate={TimeHelper.ToTransferDateTimeString(changedDate)}");

        public Task<List<BusinessOptionModel>> GetBusinessOptions(DateTime changedDate) =>
            GetObjectFromService<List<BusinessOptionModel>>("GetChangedBusinessOptions", 
                $"&changeDate={TimeHelper.ToTransferDateTimeString(changedDate)}");

        /// <summary>
        /// docSeqNo defaults to 0 and is always sent, so callers that omit it still pass
        /// docSeqNo=0.
        /// </summary>
        public async Task<FileTransferContainer> GetLiftInspectionDocument(int jobNo, int jobSeqNo, int docSeqNo = 0) =>
                await GetObjectFromService<FileTransferContainer>("GetLiftInspectionDocument", 
                    $"&jobNo={jobNo}&jobSeqNo={jobSeqNo}&docSeqNo={docSeqNo}");
    }
}
