/*
 * Internal client for technician jobs and their data. It covers job lists by date or range,
 * offline sync, assigned employees and their statuses, on-site or en-route lookups, site jobs,
 * image data, lift inspections and per-job checks. A few calls return TpApiResponse wrappers,
 * while most return plain values.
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
    internal interface IJobServiceClient
    {
        /// <summary>
        /// Takes no arguments and returns an int rather than a bool.
        /// </summary>
        Task<int> EmployeeHasOnSiteEnRoute();

        Task<List<SystemInTestModel>> GetActiveTestInfo(int siteNo);

        /// <returns>Additional information for the specified job and sequence number.</returns>
        Task<TpApiResponse<AdditionalJobInfoModel>> GetAdditionalJobInfo(int jobNo, int seqNo, DateTime jobAssignDate, int siteNo);

        Task<List<AssignedEmployeeModel>> GetAssignedEmployees(int jobNo);

        /// <summary>
        /// calculateInventory defaults to false, so callers must pass true to enable it;
        /// GetJobsByDate has the same optional flag.
        /// </summary>
        Task<List<TechJobModel>> GetAssignedJobsByDateRange(DateTime fromDate, DateTime toDate, bool calculateInventory = false);

        /// <summary>
        /// Takes a day count instead of explicit start and end dates.
        /// </summary>
        Task<List<TechJobModel>> GetAssignedJobsOfflineSync(int dayCnt);

        Task<List<JobEmployeeStatus>> GetEmployeeStatuses(int jobNo, int seqNo);

        Task<List<ImageCategoryModel>> GetImageCategories();

        Task<List<ImageDescriptionModel>> GetImageDescriptions();

        Task<List<JobDateModel>> GetJobDates();

        Task<List<JobDateModel>> GetJobEmployeeDatesByDates(DateTime startDt, DateTime endDt);

        Task<List<TechJobModel>> GetJobsByDate(DateTime date, bool calculateInventory = false);

        Task<List<LiftInspectionDoc>> GetLiftInspections(int jobNo, int jobSeqNo);

        /// <summary>
        /// Despite the names, neither on-site or en-route call takes a date: this one returns
        /// TechJob objects, while the next returns only job ids.
        /// </summary>
        Task<List<TechJob>> GetOnSiteEnrouteJobEmployeeByDate();

        Task<List<int>> GetOnSiteEnrouteJobsByDate();

        Task<string> GetSalesPilotEsignatureLinkByJob(int jobNo);

        /// <returns>List of jobs for specified site.</returns>
        Task<TpApiResponse<List<SiteJobModel>>> GetSiteJobList(int siteNo);

        /// <returns>List of jobs for specified site.</returns>
        Task<TpApiResponse<List<SiteJobModel>>> GetSiteJobs(int siteNo);

        /// <summary>
        /// Takes a list of site jobs and returns a list of SiteJobModel wrapped in TpApiResponse.
        /// </summary>
        Task<TpApiResponse<List<SiteJobModel>>> GetSiteJobsComments(List<SiteJobModel> siteJobs);

        Task<TechJobModel> GetTechJob(int jobNo);

        /// <summary>
        /// HasCOC, HasSignature and Recalculatejob each take only a job number and return a bool.
        /// </summary>
        Task<bool> HasCOC(int jobNo);

        Task<bool> HasSignature(int jobNo);

        Task<bool> Recalculatejob(int jobNo);
    }
}
