/*
 * Fetches technician job data from the remote service through the inherited list and object
 * helpers, building each query as an "&name=value" string. Before returning, it patches the
 * results with local context. Job lists pass through CleanJobs, which normalizes the date strings
 * and fills a sortable date, and then through SetEmpNo, which stamps the signed-in employee number
 * held by the base class. Site-job and additional-info calls return TpApiResponse wrappers, and
 * only on success are child records linked back to their job, site or employee.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json.Linq;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    [SuppressMessage("ReSharper", "PossibleWrongMethodCheck")]
    class JobServiceClient : TechMobileClient, IJobServiceClient
    {
        /// <summary>
        /// Each strjobDate is parsed with the invariant culture, so a string that does not parse
        /// throws FormatException and fails the whole call.
        /// </summary>
        public async Task<List<JobDateModel>> GetJobDates()
        {
            var result = await GetListFromService<JobDateModel>("GetJobEmployeeDatesNew");
            foreach (var jobDate in result)
            {
                jobDate.dtJobDate = DateTime.Parse(jobDate.strjobDate, CultureInfo.InvariantCulture);
                jobDate.EmpNo = EmpNo;
            }
            return result;
        }

        public async Task<List<JobDateModel>> GetJobEmployeeDatesByDates(DateTime startDt, DateTime endDt)
        {
            // DateTime.ToString with the invariant culture gives month-first dates with a time
            // part, a different shape from the dateFormat used by the other queries.
            var query = "&startDate=" + startDt.ToString(CultureInfo.InvariantCulture) + "&endDate=" + endDt.ToString(CultureInfo.InvariantCulture);
            var result = await GetListFromService<JobDateModel>("GetJobEmployeeDatesByDates", query);
            foreach (var jobDate in result)
            {
                jobDate.dtJobDate = DateTime.Parse(jobDate.strjobDate, CultureInfo.InvariantCulture);
                jobDate.EmpNo = EmpNo;
            }
            return result;
        }

        public async Task<List<LiftInspectionDoc>>  GetLiftInspections(int jobNo, int jobSeqNo)
        {
            return await GetObjectFromService<List<LiftInspectionDoc>>("GetLiftInspections", $"&jobNo={jobNo}&jobSeqNo={jobSeqNo}");
        }

        public async Task<List<TechJobModel>> GetJobsByDate(DateTime date, bool calculateInventory = false)
        {
            // The requested date is passed on to CleanJobs, so jobs that arrive without a
            // ScheduledDate are given that date.
            var result = await GetListFromService<TechJobModel>("GetAssignedJobsByDateNew", $"&myDate={date.ToString(dateFormat, CultureInfo.InvariantCulture)}&calculateInventory={calculateInventory}");

            result = CleanJobs(result, date);

            result = SetEmpNo(result);

            return result;
        }

        public async Task<List<TechJobModel>> GetAssignedJobsByDateRange(DateTime fromDate, DateTime toDate, bool calculateInventory = false)
        {
            var result = await GetListFromServiceAsync<TechJobModel>("GetAssignedJobsByDateRange",
                $"&fromDate={fromDate.ToString(dateFormat, CultureInfo.InvariantCulture)}&toDate={toDate.ToString(dateFormat, CultureInfo.InvariantCulture)}&calculateInventory={calculateInventory}");

            // A null or empty result is returned as is, so CleanJobs and SetEmpNo never loop over
            // a null list; callers can get null back.
            if (result == null || !result.Any())
            {
                return result;
            }

            // No fallback date is passed here, so a job without a ScheduledDate keeps it null and
            // gets no ScheduledDateOrder.
            result = CleanJobs(result);

            result = SetEmpNo(result);

            return result;
        }

        /// <summary>
        /// Works on the list in place and returns the same list. The default parameter equals
        /// default(DateTime), which means "no fallback date".
        /// </summary>
        private List<TechJobModel> CleanJobs(List<TechJobModel> jobs, DateTime date = new DateTime())
        {
            foreach (var job in jobs)
            {
                if (job.ScheduledDate != null)
                {
                    // Replace swaps every 'T' for a space, so a "dateTtime" string becomes "date
                    // time" before it is parsed below.
                    job.ScheduledDate = job.ScheduledDate.Replace('T', ' ');
                }
                else if (date != default(DateTime))
                {
                    // The fallback is formatted with DateFormat2 in the current culture, while the
                    // parse below uses the invariant culture.
                    job.ScheduledDate = date.ToString(DateFormat2);
                }

                if (!string.IsNullOrWhiteSpace(job.ScheduledDate))
                {
                    // ScheduledDateOrder is the parsed value for ordering jobs; a string that does
                    // not parse throws FormatException here.
                    job.ScheduledDateOrder = DateTime.Parse(job.ScheduledDate, CultureInfo.InvariantCulture);
                }

                if (job.In_Standard != null)
                {
                    job.In_Standard = job.In_Standard.Replace('T', ' ');
                }
            }

            return jobs;
        }

        /// <summary>
        /// Every job is tagged with the current EmpNo, overwriting any value the service sent.
        /// </summary>
        private List<TechJobModel> SetEmpNo(List<TechJobModel> jobs)
        {
            foreach (var job in jobs)
            {
                job.EmpNo = EmpNo;
            }
            return jobs;
        }

        public async Task<List<TechJobModel>> GetAssignedJobsOfflineSync(int dayCnt)
        {
            var result = await GetListFromService<TechJobModel>("GetAssignedJobsOfflineSyncNew", $"&dayCnt={dayCnt}");
            // DateTime.Now is the fallback, so a synced job with no ScheduledDate is placed on the
            // day the sync runs.
            result = CleanJobs(result, DateTime.Now);

            result = SetEmpNo(result);

            return result;
        }

        public Task<TpApiResponse<List<SiteJobModel>>> GetSiteJobs(int siteNo)
        {
            // Unlike most calls, this passes ApiUrl plus the endpoint name. GetSiteJobList below
            // sends the same request.
            return GetSafeListFromService<SiteJobModel>(ApiUrl + "GetSiteJobList", $"&siteNo={siteNo}");
        }

        public Task<TpApiResponse<List<SiteJobModel>>> GetSiteJobList(int siteNo)
        {
            return GetSafeListFromService<SiteJobModel>(ApiUrl + "GetSiteJobList", $"&siteNo={siteNo}");
        }

        public async Task<TpApiResponse<List<SiteJobModel>>> GetSiteJobsComments(List<SiteJobModel> siteJobs)
        {
            // The UI models are mapped to SiteJob business objects and sent in a JSON body under
            // the "siteJobs" key.
            var siteJobBO = Mapper.Map<List<SiteJob>>(siteJobs);

            JObject jheaders = new JObject
            {
                ["siteJobs"] = JToken.FromObject(siteJobBO),
            };

            var result = await PostSafeObjectToService<List<SiteJobModel>>("GetSiteJobsComments", jheaders);

            // Only a successful, non-null response is walked. Each comment gets its parent job's
            // JobNo so it can be stored against that job.
            if (result.Success && result.Response != null)
            {
                foreach (var job in result.Response)
                {
                    if (job.Comments != null)
                    {
                        foreach (var comment in job.Comments)
                        {
                            comment.JobNo = job.JobNo;
                        }
                    }
                }
            }

            return result;
        }

        public async Task<int> EmployeeHasOnSiteEnRoute()
        {
            // Looks back through the five-day offline-sync list. The first job in service order
            // whose status is "On-site" or "En-Route" wins, and 0 means none was found.
            var jobs = await GetAssignedJobsOfflineSync(5);

            var jobSearch = jobs.FirstOrDefault(el => el.EmployeeStatus == "On-site" || el.EmployeeStatus == "En-Route");

            return jobSearch?.JobNo ?? 0;
        }

        public async Task<List<ImageCategoryModel>> GetImageCategories()
        {
            var result = await GetListFromService<ImageCategoryModel>("GetImageCategories");

            return result;
        }

        public async Task<List<ImageDescriptionModel>> GetImageDescriptions()
        {
            var result = await GetListFromService<ImageDescriptionModel>("GetImageDescriptions");

            return result;
        }

        public async Task<List<Models.UI.SystemInTestModel>> GetActiveTestInfo(int siteNo)
        {
            var result = await GetListFromService<Models.UI.SystemInTestModel>("GetActiveTestInfo", $"&SiteNo={siteNo}");

            return result;
        }

        public async Task<bool> HasCOC(int jobNo)
        {
            return await GetObjectFromService<bool>("HasCOC", $"&jobNo={jobNo}");
        }

        public async Task<bool> Recalculatejob(int jobNo)
        {
            return await GetObjectFromService<bool>("Recalculatejob", $"&jobNo={jobNo}");
        }

        public Task<List<int>> GetOnSiteEnrouteJobsByDate()
        {
            // The start date comes from Configuration.OnSiteEnrouteJobsPeriod, formatted with
            // dateFormat and no culture argument, so the current culture applies.
            return GetObjectFromService<List<int>>("GetOnSiteEnrouteJobsByDate", $"&beginDate={Configuration.OnSiteEnrouteJobsPeriod.ToString(dateFormat)}");
        }

        public Task<List<TechJob>> GetOnSiteEnrouteJobEmployeeByDate()
        {
            // This uses a fixed 90-day lookback from now instead of the configured period used
            // above.
            return GetObjectFromService<List<TechJob>>("GetOnSiteEnrouteJobEmployeeByDate", $"&beginDate={DateTime.Now.AddDays(-90).ToString(dateFormat)}");
        }

        public async Task<bool> HasSignature(int jobNo)
        {
            return await GetObjectFromService<bool>("HasSignature", $"&jobNo={jobNo}");
        }

        public async Task<string> GetSalesPilotEsignatureLinkByJob(int jobNo)
        {
            return await GetObjectFromService<string>("GetSalesPilotEsignatureLinkByJob", $"&jobNo={jobNo}");
        }

        public async Task<List<JobEmployeeStatus>> GetEmployeeStatuses(int jobNo, int seqNo)
        {
            return await GetListFromService<JobEmployeeStatus>("GetEmployeeStatuses", $"&jobNo={jobNo}&seqNo={seqNo}");
        }

        public async Task<List<AssignedEmployeeModel>> GetAssignedEmployees(int jobNo)
        {
            // ConfigureAwait(false) lets the loop below run off the caller's synchronization
            // context, so no UI objects should be touched after the await.
            var employeeList = await GetListFromService<AssignedEmployeeModel>("GetAssignedEmployees", $"&jobNo={jobNo}").ConfigureAwait(false);

            if (employeeList != null)
            {
                foreach (var item in employeeList)
                {
                    item.JobNo = jobNo;
                    // JobEmpNo records the signed-in employee who loaded the list, not the listed
                    // employee's own number.
                    item.JobEmpNo = EmpNo;
                }
            }

            return employeeList;
        }

        public Task<TechJobModel> GetTechJob(int jobNo)
        {
            return GetObjectFromService<TechJobModel>("GetTechJob", $"&jobNo={jobNo}");
        }

        public async Task<TpApiResponse<AdditionalJobInfoModel>> GetAdditionalJobInfo(int jobNo, int seqNo, DateTime jobAssignDate, int siteNo)
        {
            // The query pins version=1 and sends the assign date through ToTransferDateTimeString
            // rather than dateFormat.
            var response = await GetSafeObjectFromService<AdditionalJobInfoModel>("GetAdditionalJobInfo", $"&jobNo={jobNo}&seqNo={seqNo}&version=1&jobAssignDate={jobAssignDate.ToTransferDateTimeString()}&siteNo={siteNo}");

            // On failure the response is returned untouched. On success, Response is read without
            // a null check, and each child list is null-checked separately.
            if (response.Success)
            {
                if (response.Response.SiteContacts != null)
                {
                    foreach (var sContact in response.Response.SiteContacts)
                    {
                        sContact.SiteNo = siteNo;
                    }
                }

                if (response.Response.AssignedEmployees != null)
                {
                    foreach (var aEmployee in response.Response.AssignedEmployees)
                    {
                        aEmployee.JobNo = jobNo;
                        aEmployee.JobEmpNo = EmpNo;
                    }
                }

                if (response.Response.JobComments != null)
                {
                    foreach (var aComment in response.Response.JobComments)
                    {
                        aComment.JobNo = jobNo;
                    }
                }

                if (response.Response.JobParts != null)
                {
                    foreach (var part in response.Response.JobParts)
                    {
                        // Parts use the job_no field, unlike the JobNo used by the other child
                        // records.
                        part.job_no = jobNo;
                    }
                }

                if (response.Response.JobResolutions != null)
                {
                    // This is awaited before returning, so callers get the resolutions only after
                    // EnsureSelectedResolutionProperties has run with this jobNo and EmpNo.
                    await EventHistoryServiceClient.EnsureSelectedResolutionProperties(response.Response.JobResolutions, jobNo, EmpNo);
                }
            }

            return response;
        }
    }
}
