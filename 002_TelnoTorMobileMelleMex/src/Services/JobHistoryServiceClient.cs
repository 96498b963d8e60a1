/*
 * Gets a job's history list through GetListFromServiceAsync, giving the full path
 * 'api/GetJobHistory' instead of a bare method name as the other clients do.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.Services
{
    class JobHistoryServiceClient : TechMobileClient, IJobHistoryServiceClient
    {

        public async Task<List<JobHistoryModel>> GetJobHistory(int jobNo)
        {
            return await GetListFromServiceAsync<JobHistoryModel>("api/GetJobHistory", $"&jobNo={jobNo}").ConfigureAwait(false);
        }

    }
}
