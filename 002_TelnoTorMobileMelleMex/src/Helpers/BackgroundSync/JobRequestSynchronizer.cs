/*
 * Background sync source for job requests, registered under the code "job_request". It fetches
 * requests since a local time converted to UTC for the service, and stores each one, replacing any
 * stored item with the same Code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper.BackgroundSync;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helpers.BackgroundSync
{
    public class JobRequestSynchronizer : IItemsSynchronizer<JobRequestModel>
    {
        private readonly IJobWithResponseServiceClient _client = DependencyResolutionManager.Resolve<IJobWithResponseServiceClient>();

		public string Code => "job_request";

        public Task<List<JobRequestModel>> GetItems(DateTime date)
        {
            return _client.GetJobRequestsAsync(date.ToUniversalTime());
        }

        public async Task SaveItems(List<JobRequestModel> items)
        {
            // Items are saved one at a time in list order; an exception on one item stops the loop
            // and leaves the earlier items saved.
            foreach (var item in items)
            {
                await App.DataClient.Save(item, x => x.Code == item.Code).ConfigureAwait(false);
            }
        }
    }
}
