/*
 * Internal client for job comments, resolutions, job employees, site contacts and system event
 * history.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Services
{
    internal interface IEventHistoryServiceClient
    {
        Task<List<JobCommentModel>> GetAdditionalJobComments(int jobNo);

        Task<List<JobResolutionModel>> GetChangedResolutions(DateTime changeDate);

        /// <summary>
        /// The hour-span variant returns UI models, while the by-date variant returns
        /// EventHistoryItem objects.
        /// </summary>
        Task<List<EventHistoryItemUiModel>> GetEventHistory(int systemNo, int numHours);

        Task<List<EventHistoryItem>> GetEventHistoryByDate(int systemNo, DateTime dt);

        Task<List<JobCommentModel>> GetJobComments(int jobNo);

        /// <summary>
        /// Returns comments as plain strings, unlike GetJobComments, which returns JobCommentModel
        /// objects.
        /// </summary>
        Task<List<string>> GetJobCommentsByEmpNo(int jobNo);

        Task<List<string>> GetJobEmployees(int jobNo);

        /// <summary>
        /// Only the full resolution list is wrapped in TpApiResponse; the changed-since variant
        /// returns a bare list.
        /// </summary>
        Task<TpApiResponse<List<JobResolutionModel>>> GetResolutions();

        Task<List<SelectedJobResolutionModel>> GetSelectedJobResolutions(int jobNo, int empNo);

        Task<List<ContactModel>> GetSiteContactsWithAdditionalPhones(int siteNo);

        Task<bool> HasSelectedJobResolutions(int jobNo);
    }
}
