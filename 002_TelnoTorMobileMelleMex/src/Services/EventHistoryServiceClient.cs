/*
 * Retrieves event history, job comments, job employees, site contacts and job resolutions from the
 * remote service and adjusts the results for the app. Some calls use GetListFromService, which
 * returns the list directly. The comment and resolution calls use GetSafeListFromService with
 * ApiUrl prefixed, and it yields a response carrying Success and Response. Job-scoped results are
 * stamped with the requested jobNo, and for selected resolutions also the empNo. Selected
 * resolutions are completed with descriptions looked up in the JobResolutionModel rows read
 * through App.DataClient.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using AutoMapper;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using System.Linq;

namespace TelnoTor.Mobile.MelleMex.Services
{
    class EventHistoryServiceClient : TechMobileClient, IEventHistoryServiceClient
    {
        public async Task<List<EventHistoryItemUiModel>> GetEventHistory(int systemNo, int numHours)
        {
            var history = await GetListFromService<EventHistoryItemUiModel>("GetEventHistory", $"&systemNo={systemNo}&numHours={numHours}");

            // Each entry's Comments is trimmed and its EventDate string is parsed into
            // EventDateTime; an entry whose date fails to parse keeps the EventDateTime it already
            // had.
            foreach (var item in history)
            {
                if (item.Comments != null)
                {
                    item.Comments = item.Comments.Trim();
                }

                DateTime eventDateTime;
                // The invariant culture makes parsing independent of the device locale.
                if (DateTime.TryParse(item.EventDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out eventDateTime))
                {
                    item.EventDateTime = eventDateTime;
                }
            }

            return history;
        }

		/// <summary>
		/// This date is formatted with the inherited dateFormat rather than TimeHelper's transfer
		/// format.
		/// </summary>
		public async Task<List<EventHistoryItem>> GetEventHistoryByDate(int systemNo, DateTime dt) => await GetListFromService<EventHistoryItem>("GetEventHistoryByDate", $"&systemNo={systemNo}&date={dt.ToString(dateFormat)}");

		public async Task<List<JobCommentModel>> GetJobComments(int jobNo)
        {
            var jobCommentsResponse = await GetSafeListFromService<JobCommentModel>(ApiUrl + "GetOtherJobComments", $"&jobNo={jobNo}");
            // A failed response becomes an empty list, so the loop and the caller still get a
            // list; each comment then receives the requested jobNo.
            var comments = jobCommentsResponse.Success ? jobCommentsResponse.Response : new List<JobCommentModel>();
            foreach (var comment in comments)
            {
                comment.JobNo = jobNo;
            }
            return comments;
        }

        public async Task<List<JobCommentModel>> GetAdditionalJobComments(int jobNo)
        {
            var jobCommentsResponse = await GetSafeListFromService<JobCommentModel>(ApiUrl + "GetAdditionalJobComments", $"&jobNo={jobNo}");
            var comments = jobCommentsResponse.Success ? jobCommentsResponse.Response : new List<JobCommentModel>();
            foreach (var comment in comments)
            {
                comment.JobNo = jobNo;
            }
            return comments;
        }


        /// <summary>
        /// DateTime.MinValue is sent as beginDate, so this client sets no lower date bound.
        /// </summary>
        public async Task<List<string>> GetJobCommentsByEmpNo(int jobNo) => await GetListFromService<string>("GetJobCommentsByEmpNo", $"&jobNo={jobNo}&beginDate={DateTime.MinValue.ToString(dateFormat)}");

		public async Task<List<string>> GetJobEmployees(int jobNo) => await GetListFromService<string>("GetJobEmployees", $"&jobNo={jobNo}");

		public async Task<List<ContactModel>> GetSiteContactsWithAdditionalPhones(int siteNo)
        {
            var result = await GetListFromService<MobileContactInfo>("GetSiteContactsWithAdditionalPhones", $"&siteNo={siteNo}");
            // AutoMapper's static Mapper converts the MobileContactInfo results to ContactModel,
            // which requires that mapping to be configured.
            return Mapper.Map<List<ContactModel>>(result);
        }


        /// <summary>
        /// Returns the whole TpApiResponse so the caller can check Success itself, unlike
        /// GetChangedResolutions.
        /// </summary>
        public async Task<TpApiResponse<List<JobResolutionModel>>> GetResolutions() => await GetSafeListFromService<JobResolutionModel>(ApiUrl + "GetResolutions");

		public async Task<List<JobResolutionModel>> GetChangedResolutions(System.DateTime changeDate) => await GetListFromService<JobResolutionModel>("GetChangedResolutions", "&changeDate=" + TimeHelper.ToTransferDateTimeString(changeDate));

		/// <summary>
		/// This private helper is shared by the public overload and HasSelectedJobResolutions; its
		/// startDate is Configuration.SelectedJobResolutionCheckPeriod formatted with dateFormat.
		/// </summary>
		Task<List<SelectedJobResolutionModel>> GetSelectedJobResolutions(int jobNo) => GetListFromService<SelectedJobResolutionModel>("GetJobResolutions", $"&jobNo={jobNo}&startDate={Configuration.SelectedJobResolutionCheckPeriod.ToString(dateFormat)}");

		public async Task<List<SelectedJobResolutionModel>> GetSelectedJobResolutions(int jobNo, int empNo)
        {
            // The fetched list is filled in place by EnsureSelectedResolutionProperties and then
            // returned.
            var selectedResolutions = await GetSelectedJobResolutions(jobNo).ConfigureAwait(false);
            await EnsureSelectedResolutionProperties(selectedResolutions, jobNo, empNo).ConfigureAwait(false);
            return selectedResolutions;
        }

        public static async Task EnsureSelectedResolutionProperties(List<SelectedJobResolutionModel> resolutions, int jobNo, int empNo)
        {
            // An empty list skips the local read. Otherwise jobres_id is compared after trimming
            // both sides, so 'A1 ' matches 'A1', and two null ids also count as equal; when
            // nothing matches, descr becomes null.
            if (resolutions.Any())
            {
                var available = await App.DataClient.Get<JobResolutionModel>();
                foreach (var res in resolutions)
                {
                    res.JobNo = jobNo;
                    res.EmpNo = empNo;
                    res.descr = available.FirstOrDefault(x => string.Equals(x.jobres_id?.Trim(), res.jobres_id?.Trim()))?.descr;
                }
            }
        }

        /// <summary>
        /// Queries the service on every call and reports only whether any entry came back.
        /// </summary>
        public async Task<bool> HasSelectedJobResolutions(int jobNo) => (await GetSelectedJobResolutions(jobNo).ConfigureAwait(false)).Any();
    }
}
