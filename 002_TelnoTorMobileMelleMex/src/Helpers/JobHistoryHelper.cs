using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public class JobHistoryHelper
    {
        /// <summary>
        /// Fetches the history for one job and stores it in place of the job's stored history.
        /// Nothing is changed if the fetch throws.
        /// </summary>
        public async static Task LoadRemoteJobHistoryDataAsync(IJobHistoryServiceClient jobHistoryServiceClient,
            SQLiteClient storageClient,
            int jobNo)
        {
            var jobHistoryModels = await jobHistoryServiceClient.GetJobHistory(jobNo).ConfigureAwait(false);
            await storageClient.Delete<JobHistoryModel>(h => h.JobNo == jobNo).ConfigureAwait(false);
            await storageClient.SaveAll(jobHistoryModels).ConfigureAwait(false);
        }
    }
}
