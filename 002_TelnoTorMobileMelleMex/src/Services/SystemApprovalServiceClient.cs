/*
 * Service client for system approvals: it fetches them for a batch of jobs in one call, or for a
 * single job's system.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Services.Base;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class SystemApprovalServiceClient : TechMobileClient, ISystemApprovalServiceClient
    {
        public async Task<List<SystemApproval>> GetSystemApprovals(List<TechJob> techJobs)
        {
            // The job numbers go in a JSON body under the key "jobNos", not in the query string.
            var param = new JObject
            {
                { "jobNos", JToken.FromObject(techJobs.Select(j => j.JobNo).Distinct().ToArray()) }
            };

            // The body holds each job number once, since Distinct drops repeats from jobs that
            // share a number.
            return await GetListFromService<SystemApproval>("GetSystemApprovals", param);
        }

        /// <summary>
        /// The single-job lookup sends both the job number and the system number in the query
        /// string.
        /// </summary>
        public async Task<SystemApproval> GetSystemApproval(TechJob techJob) =>
            await GetObjectFromService<SystemApproval>("GetSystemApproval", $"&jobNo={techJob.JobNo}&systemNo={techJob.systemNo}");
    }
}
