/*
 * Fetches the history entries of a single job by its job number.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface IJobHistoryServiceClient
    {
        Task<List<JobHistoryModel>> GetJobHistory(int jobNo);
    }
}
