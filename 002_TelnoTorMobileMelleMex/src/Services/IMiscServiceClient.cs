/*
 * Declares asynchronous remote reads of app version info, business options, document codes,
 * environments, customer email addresses, job messages, lift inspection documents, report bytes,
 * time-off appointments and unread messages. Every member returns a Task, and several take the
 * same trio of job, site and customer numbers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface IMiscServiceClient
    {
        /// <summary>
        /// Returns the ApiResponse wrapper, not the TpApiResponse wrapper that the job message
        /// reads use.
        /// </summary>
        Task<ApiResponse<AppVersionInfo>> GetAppVersionInfo(int version);

        Task<List<BusinessOptionModel>> GetBusinessOptions(DateTime changedDate);

        /// <summary>
        /// Wrapped in TpApiResponse, unlike GetTimeoutJobMessages, which returns a bare string list
        /// for the same three keys.
        /// </summary>
        Task<TpApiResponse<List<string>>> GetClearJobMessages(int jobNo, int siteNo, int custNo);

        Task<List<string>> GetCustomerEmailAddressesBySiteNo(int custNo, int siteNo);

        Task<List<string>> GetCustomerEmailAddresses(int custNo);

        Task<List<DocumentCodeModel>> GetDocCodes(DateTime changedDate);

        Task<List<EnvironmentSettingsModel>> GetEnvironments();

        Task<TpApiResponse<List<string>>> GetInitialMessages(int jobNo, int siteNo, int custNo);

        /// <summary>
        /// docSeqNo defaults to 0, so callers may pass only the job and sequence numbers.
        /// </summary>
        Task<FileTransferContainer> GetLiftInspectionDocument(int jobNo, int jobSeqNo, int docSeqNo = 0);

        /// <summary>
        /// Returns the report as raw bytes rather than as a FileTransferContainer, and reportMode
        /// is a free-form string.
        /// </summary>
        Task<byte[]> GetSsrsReport(int jobNo, SsrsReportType reportType, string reportMode);

        Task<List<TimeOffAppointmentModel>> GetTimeOffAppointmens();

        Task<List<TimeOffAppointmentModel>> GetTimeOffAppointmentsByDateRange(DateTime startDate, DateTime endDate);

        Task<List<string>> GetTimeoutJobMessages(int jobNo, int siteNo, int custNo);

        Task<List<TechMessage>> GetUnreadP1Messages();
    }
}
